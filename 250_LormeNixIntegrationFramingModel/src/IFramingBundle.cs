/*
 * Read-only contract for a named, Guid-identified bundle of ordered rows; only SequenceNum is
 * settable.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
	public interface IFramingBundle
	{
		Guid Id { get; }
		string Name { get; }
		List<IFramingBundleRow> BundleRows { get; }
		int SequenceNum { get; set; }
		string DriverInstructions { get; }
	}
}
