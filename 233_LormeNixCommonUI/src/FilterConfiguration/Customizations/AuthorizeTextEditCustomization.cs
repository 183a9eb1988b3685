/*
 * Restricts bulk edits made through a text editor column to rows with full edit permission, for
 * properties that use the text edit display template.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Infrastructure.UI.Controller;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class AuthorizeTextEditCustomization : AuthorizeControlCustomizationBase
    {
        public AuthorizeTextEditCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        /// <inheritdoc cref="IGridColumnDataCustomization.Customize"/>
        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if ((columnData as BusinessPropertyGridColumnData) != null &&
                QueryPropertiesTemplateHelper.UseTextEditDisplayTemplate(columnData.Property))
            {
                // Evaluated when a bulk update runs, not now, so the rows selected at that moment
                // are checked. Each one lacking full permission is removed so the control rejects
                // its update.
                columnData.TextEditRowFilter = filter =>
                {
                    AuthorizeSelectedRows(filter, columnData);
                };
            }
        }
    }
}
