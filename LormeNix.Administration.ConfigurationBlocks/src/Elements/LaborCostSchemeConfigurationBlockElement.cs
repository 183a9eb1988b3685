using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of labour cost schemes. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class LaborCostSchemeConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("A5442C50-1886-495D-AB83-F9204AEBBB61");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
