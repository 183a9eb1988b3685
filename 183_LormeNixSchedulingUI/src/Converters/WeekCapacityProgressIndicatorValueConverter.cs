/*
 * Turns booked units against set capacity for a range into a fraction for a circular progress
 * indicator, where 1 means 100 percent. It reads the same eleven bindings as
 * TotalCapacityRemainingConverter and returns UnsetValue when the count or the computed types
 * don't fit.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
    public class WeekCapacityProgressIndicatorValueConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 11)
            {
                object totalSetCapacity = TotalCapacityConverter.Convert(values[1], values[2], values[3], values[4], values[5], values[8], values[9], values[10], values[6], values[7]);
                // Scheduled-entity units across the range, completed ones included.
                object totalUnitCapacity = TotalUnitSizeConverter.Convert(values[1], values[2], values[0], null, null, false, values[3], false, null);

                if (totalSetCapacity is decimal && totalUnitCapacity is decimal)
                {
                    decimal progressIndicatorValue = 0;
                    decimal currentUnits = (decimal)totalUnitCapacity;
                    decimal totalCapacity = (decimal)totalSetCapacity;

                    // No units gives 0; units with no capacity left give 100, returned as 1.
                    if (currentUnits != 0)
                    {
                        if (totalCapacity > 0)
                        {
                            // Example: 30 units on 40 capacity gives 75, returned as 0.75; 500 on
                            // 40 gives 1250, capped at 999 and returned as 9.99. A ratio outside
                            // the Int32 range fails parsing and leaves 0.
                            decimal capacityRatio = Math.Round((currentUnits / totalCapacity) * 100, 0);
                            int dec;
                            if (Int32.TryParse(capacityRatio.ToString(), out dec))
                            {
                                progressIndicatorValue = dec;
                            }

                            // The related circular progress indicator shall display up to 999
                            if (progressIndicatorValue > 999)
                            {
                                progressIndicatorValue = 999;
                            }
                        }
                        else
                        {
                            progressIndicatorValue = 100;
                        }
                    }

                    return progressIndicatorValue / 100;
                }
            }

            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
