/*
 * Decides whether a schedule-item cell is enabled from a controller and an item. The answer
 * depends only on both being present and on the converter parameter.
 */
using System;
using System.Windows;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Converters
{
    public class ScheduleItemCellEnabledConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                var length = values.Length;

                if (length == 2)
                {
                    string parameterString = parameter as string;
                    // A case-insensitive match on "invert" flips the result, so the cell reports
                    // false instead of true.
                    bool invertEnable = !string.IsNullOrWhiteSpace(parameterString) && (parameterString.ToLower() == "invert");

                    var controller = values[0] as ISchedulingController;                
                    var scheduleItem = values[1] as IScheduleItemInfo;

                    if (controller != null && scheduleItem != null)
                    {
                        bool returnValue = true;

                        if (invertEnable)
                        {
                            returnValue = !returnValue;
                        }

                        return returnValue;
                    }
                }
            }

            // Reached when values is null, its count is not two, or either cast fails, so the
            // binding falls back to its default.
            return DependencyProperty.UnsetValue;
        }
    }
}
