/*
 * Settable implementation of IFramingBundle; BundleRows starts as an empty list, so rows can be
 * added straight away.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel.Implementation
{
    public class FramingBundle:IFramingBundle
	{
		public Guid Id { get; set; }
        public string Name { get; set; }
		public List<IFramingBundleRow> BundleRows { get; set; } = new List<IFramingBundleRow>();
		public int SequenceNum { get; set; }
        public string DriverInstructions { get; set; }
    }
}
