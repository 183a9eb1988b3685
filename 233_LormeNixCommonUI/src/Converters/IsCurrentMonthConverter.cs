/*
 * Returns true when two bound dates fall in the same month number, and false when either one is
 * missing or is not a DateTime.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    public class IsCurrentMonthConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isCurrentMonth = false;

            if (values != null)
            {
                DateTime? currentDate = values[0] as DateTime?;
                DateTime? monthDate = values[1] as DateTime?;

                if (currentDate.HasValue && monthDate.HasValue)
                {
                    // Only Month is compared, so March 2023 and March 2024 count as the same
                    // month.
                    if (currentDate.Value.Month == monthDate.Value.Month)
                    {
                        isCurrentMonth = true;
                    }
                }
            }

            return isCurrentMonth;
        }
    }
}
