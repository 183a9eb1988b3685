/*
 * Configuration block element for material categories, identified by the constant GUID returned
 * from ElementId.
 */
using System;
using LormeNix.Common.ConfigurationBlockComponent;

namespace LormeNix.Materials.View
{
    internal class MaterialCategoryConfigurationBlockElement : ConfigurationBlockElement
    {
        private static readonly Guid _elementId = new Guid("99995B91-71C4-4A81-B643-4F7E7E1C3BBB");

        #region ConfigurationBlockElement overrides

        public override Guid ElementId
        {
            get { return _elementId; }
        }

        #endregion ConfigurationBlockElement overrides
    }
}
