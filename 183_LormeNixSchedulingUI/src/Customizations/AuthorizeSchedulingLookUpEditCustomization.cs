/*
 * Customization for scheduling grid columns whose property uses the look-up edit display template.
 * It installs a look-up row filter that calls the base class's AuthorizeSelectedRows, removing
 * rows the user may not fully edit from a bulk update. Other columns are left untouched.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Scheduling.UI.Main;

namespace LormeNix.Scheduling.UI.Customizations
{
    /// <summary>
    /// A helper class for authorizing the look-up edit controls upon InitNewRow event
    /// </summary>
    public sealed class AuthorizeSchedulingLookUpEditCustomization : AuthorizeSchedulingControlCustomizationBase
    {
        public AuthorizeSchedulingLookUpEditCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if (columnData is SchedulingBusinessPropertyGridColumnData)
            {

                bool useLookUpEditDisplayTemplate = QueryPropertiesTemplateHelper.UseLookUpEditDisplayTemplate(columnData.Property);
                if (useLookUpEditDisplayTemplate)
                {
                    // The lambda captures columnData, so each time the filter runs it authorizes
                    // against this column's property.
                    columnData.LookUpEditRowFilter = (filter) => AuthorizeSelectedRows(filter, columnData);
                }
            }
        }
    }
}
