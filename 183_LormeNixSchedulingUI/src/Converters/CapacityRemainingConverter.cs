/*
 * Takes ten values, reuses CapacityConverter to get the remaining capacity for the date in
 * values[1], subtracts the unit size UnitSizeConverter reports, and clamps at zero. Any other
 * count, or a non-decimal result, gives UnsetValue.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public class CapacityRemainingConverter : OneWayToTargetMultiValueConverter
    {

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 10)
            {
                // Reorders the bindings into CapacityConverter's layout: values[7] becomes the
                // station dictionary, values[8] and values[9] the shift and system flags, and
                // values[5] the scheduled items.
                var schedualedCapacity = CapacityConverter.Convert(values[1], values[2], values[3], values[4], values[7], values[8], values[9], values[5], values[6]);
                var unitSize = UnitSizeConverter.Convert(values[1], values[0], null, null, false, values[2], false);

                if (schedualedCapacity is decimal && unitSize is decimal)
                {
                    return Math.Max((decimal)schedualedCapacity - (decimal)unitSize, Decimal.Zero);
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
