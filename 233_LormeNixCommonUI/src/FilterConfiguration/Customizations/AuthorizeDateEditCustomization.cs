/*
 * Restricts bulk edits made through a date editor column to rows with full edit permission, for
 * properties that use the date-time display template.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class AuthorizeDateEditCustomization : AuthorizeControlCustomizationBase
    {
        public AuthorizeDateEditCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        /// <inheritdoc cref="IGridColumnDataCustomization.Customize"/>
        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if ((columnData as BusinessPropertyGridColumnData) != null &&
                QueryPropertiesTemplateHelper.UseDateTimeDisplayTemplate(columnData.Property))
            {
                // The lambda captures columnData, and permission is checked per selected row only
                // when a bulk update runs. Rows short of full permission are removed from the
                // filter.
                columnData.DateEditRowFilter = filter =>
                {
                    AuthorizeSelectedRows(filter, columnData);
                };
            }
        }
    }
}
