using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of payment terms. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class PaymentTermConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("E1A2E174-F1C9-4545-B045-FE5B0A3E0BC2");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
