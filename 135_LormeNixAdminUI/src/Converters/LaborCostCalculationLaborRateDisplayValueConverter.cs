/*
 * Shows a labor cost calculation's labor rate, taken from the third bound value. A numeric
 * LaborRate takes precedence and is shown as its text. Otherwise the constant labor rate's name is
 * shown, and otherwise empty text. The other bound values are not read.
 */
using System;
using System.Globalization;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Admin.UI.Converters
{
    public class LaborCostCalculationLaborRateDisplayValueConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null calculation, or one of another type, shows an empty value.
            LaborCostCalculation calculation = values[2] as LaborCostCalculation;

            decimal? laborRate = calculation?.LaborRate;
            Constant constantLaborRate = calculation?.ConstantLaborRate;

            // Example: a LaborRate of 42.5 gives "42.5", even when a constant labor rate is also
            // set.
            if (laborRate.HasValue)
            {
                return $"{laborRate.Value}";
            }
            else if (constantLaborRate != null)
            {
                return constantLaborRate.Name;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
