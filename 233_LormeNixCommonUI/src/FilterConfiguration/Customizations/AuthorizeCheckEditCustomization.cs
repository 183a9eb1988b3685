/*
 * Restricts bulk edits made through a check-box column to rows the user may fully edit, for
 * properties that use the boolean display template.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class AuthorizeCheckEditCustomization : AuthorizeControlCustomizationBase
    {
        public AuthorizeCheckEditCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if ((columnData as BusinessPropertyGridColumnData) != null &&
                QueryPropertiesTemplateHelper.UseBooleanDisplayTemplate(columnData.Property))
            {
                // The filter runs at bulk-update time, so permission is checked against the rows
                // selected then; AuthorizeSelectedRows removes any row without full permission.
                columnData.CheckEditRowFilter = filter =>
                {
                    AuthorizeSelectedRows(filter, columnData);
                };
            }
        }
    }
}
