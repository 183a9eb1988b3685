using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of rate groups. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class RateGroupConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("CD4BFD07-D760-47D9-A78E-5F03E6FD604D");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
