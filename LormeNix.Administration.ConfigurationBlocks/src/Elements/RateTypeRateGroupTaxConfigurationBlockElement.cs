using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of the taxes of rate types in rate groups. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class RateTypeRateGroupTaxConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("98D0EDAA-F1E2-40BE-A446-C323E2E078BC");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
