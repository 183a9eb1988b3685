using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of numbering systems. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class NumberingSystemConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("D30F258E-508D-400E-9E6D-500AD8888390");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
