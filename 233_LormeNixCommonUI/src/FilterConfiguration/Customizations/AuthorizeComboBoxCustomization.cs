/*
 * Restricts bulk edits made through a combo-box column to rows with full edit permission, for
 * properties that UseComboBoxDisplayTemplate accepts.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Infrastructure.UI.Controller;
using System;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class AuthorizeComboBoxCustomization : AuthorizeControlCustomizationBase
    {
        public AuthorizeComboBoxCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        /// <inheritdoc cref="IGridColumnDataCustomization.Customize"/>
        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            Type itemType;
            // Only the concrete BusinessPropertyGridColumnData is customized; other
            // implementations and non-combo properties are left untouched.
            if ((columnData as BusinessPropertyGridColumnData) != null && 
                QueryPropertiesTemplateHelper.UseComboBoxDisplayTemplate(columnData.Property, out itemType))
            {
                // Runs when a bulk update is requested and removes the selected rows that the
                // permission does not fully allow.
                columnData.ComboBoxRowFilter = filter =>
                {
                    AuthorizeSelectedRows(filter, columnData);
                };
            }
        }
    }
}
