using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of company profiles. Its id stands for the element's stored id, which can't be had: a
    /// plain GUID of its own.
    /// </summary>
    public class CompanyConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("76111044-C732-4AF0-80DC-D866A3CBF05B");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
