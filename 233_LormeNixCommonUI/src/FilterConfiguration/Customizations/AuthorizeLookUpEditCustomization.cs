/*
 * Restricts bulk edits made through a look-up editor column to rows with full edit permission, for
 * properties that use the look-up edit display template.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class AuthorizeLookUpEditCustomization : AuthorizeControlCustomizationBase
    {
        public AuthorizeLookUpEditCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        /// <inheritdoc cref="IGridColumnDataCustomization.Customize"/>
        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if ((columnData as BusinessPropertyGridColumnData) != null &&
                QueryPropertiesTemplateHelper.UseLookUpEditDisplayTemplate(columnData.Property))
            {
                // Installed only for the concrete column data type. At bulk-update time,
                // AuthorizeSelectedRows drops each selected row whose permission is below full.
                columnData.LookUpEditRowFilter = filter =>
                {
                    AuthorizeSelectedRows(filter, columnData);
                };
            }
        }
    }
}
