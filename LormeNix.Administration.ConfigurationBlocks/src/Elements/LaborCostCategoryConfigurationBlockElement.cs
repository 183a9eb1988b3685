using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Administration.ConfigurationBlocks.Elements
{
    /// <summary>
    /// The block element of labour cost categories (the add labour cost calculation dialog of
    /// part 182 finds the home facility's block by it). Its id stands for the element's stored id,
    /// which can't be had: a plain GUID of its own.
    /// </summary>
    public class LaborCostCategoryConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("2B59D167-9574-4533-9A64-644D1D3648BC");

        public override Guid ElementId
        {
            get { return _elementId; }
        }
    }
}
