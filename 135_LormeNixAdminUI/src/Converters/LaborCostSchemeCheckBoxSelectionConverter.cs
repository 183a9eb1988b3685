/*
 * Decides whether a facility's check box is ticked against the list of scheme-facility
 * assignments. It is ticked when any assignment references the facility's id. When the converter
 * parameter is a boxed true, that matching assignment must also be the default. A missing facility
 * or a missing or empty list gives false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class LaborCostSchemeCheckBoxSelectionConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a boxed bool. Any other object, including the text "True",
            // counts as no default filter.
            bool? isDefaultSelection = parameter as bool?;
            Facility organization = values[0] as Facility;
            IList<LaborCostSchemeFacility> assignedScheme = values[1] as IList<LaborCostSchemeFacility>;

            bool isChecked = false;

            if (organization != null && assignedScheme != null && assignedScheme.Count > 0)
            {
                // Example: the facility has one non-default assignment. The result is ticked
                // without the parameter and unticked with it set to true.
                if(isDefaultSelection.HasValue && isDefaultSelection.Value)
                    isChecked = assignedScheme.Any(csf => csf.FacilityId == organization.Id && csf.IsDefault);
                else
                    isChecked = assignedScheme.Any(csf => csf.FacilityId == organization.Id);
            }
            return isChecked;
        }
    }
}
