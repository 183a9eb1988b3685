using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of sales delivery areas. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class SalesDeliveryAreaConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("234FE96F-557F-4A3E-828C-D2754938CFF4");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
