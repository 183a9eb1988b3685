/*
 * Shows the name of the labor cost scheme behind a scheme-facility assignment. The scheme is
 * fetched through the labor cost scheme manager. When no scheme comes back, the value's own
 * ToString text is shown.
 */
using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Converters
{
    public class LaborCostSchemeFacilityToNameConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The fallback text is taken before the lookup, so it is shown when the manager
            // returns null.
            string defaultValue = value.ToString();
            var csf = value as LaborCostSchemeFacility;
            // A value of another type reaches this lookup as null. The lookup runs on every
            // conversion.
            LaborCostScheme laborCostScheme = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>().GetLaborCostSchemeByLaborCostSchemeFacility(csf);

            if (laborCostScheme != null)
            {
                defaultValue = laborCostScheme.Name;
            }

            return defaultValue;
        }
    }
}
