/*
 * Turns a booked unit-size sum and a work-station capacity sum into a whole-number fill percentage
 * for a progress indicator, returning UnsetValue unless exactly two values arrive.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public class CapacityProgressIndicatorValueConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                // Values:
                // 0: Unit Size Sum
                // 1: Work Station Capacities Sum
                int result = 0;

                decimal unitSize;
                decimal workStationSize;

                // A zero or unparsable unit size, or an unparsable capacity, leaves the result at
                // 0. With booked units but no positive capacity, the result is 100.
                if (decimal.TryParse(values[0].ToString(), out unitSize) && unitSize != Decimal.Zero && decimal.TryParse(values[1].ToString(), out workStationSize))
                {
                    if (workStationSize > Decimal.Zero)
                    {
                        // The percentage is not capped at 100: 30 of 40 gives 75, and 50 of 40
                        // gives 125.
                        decimal percent = Math.Round((unitSize / workStationSize) * 100, 0);
                        int i = 0;

                        if (int.TryParse(percent.ToString(), out i))
                        {
                            result = i;
                        }
                    }
                    else
                    {
                        result = 100;
                    }
                }

                return result;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
