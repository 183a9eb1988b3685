/*
 * Customization for scheduling grid columns whose property uses the combo-box display template. It
 * installs a combo-box row filter that calls the base class's AuthorizeSelectedRows, so only rows
 * the user may fully edit stay in a bulk update. Non-scheduling columns and other templates are
 * left unchanged.
 */
using System;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Scheduling.UI.Main;

namespace LormeNix.Scheduling.UI.Customizations
{
    /// <summary>
    /// A helper class for authorizing the combo box edit controls upon InitNewRow event
    /// </summary>
    public sealed class AuthorizeSchedulingComboBoxCustomization : AuthorizeSchedulingControlCustomizationBase
    {
        public AuthorizeSchedulingComboBoxCustomization(IEditBusinessObjectPermission permission)
            : base(permission)
        {
        }

        public override void Customize(IBusinessPropertyGridColumnData columnData)
        {
            if (columnData is SchedulingBusinessPropertyGridColumnData)
            {

                Type propertyType;
                bool useComboBoxDisplayTemplate = QueryPropertiesTemplateHelper.UseComboBoxDisplayTemplate(columnData.Property,
                                                                                                                out propertyType);
                if (useComboBoxDisplayTemplate)
                {
                    // The lambda captures columnData, so each filter invocation checks permission
                    // against this column's property.
                    columnData.ComboBoxRowFilter = (filter) => AuthorizeSelectedRows(filter, columnData);
                }
            }
        }
    }
}
