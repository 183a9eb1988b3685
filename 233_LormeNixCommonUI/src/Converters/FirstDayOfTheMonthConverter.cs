/*
 * Formats a scheduled date as a day label and adds the month abbreviation when that date appears
 * in the supplied list of dates. It returns an empty string when the two expected inputs are
 * missing or of the wrong type.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace LormeNix.Common.UI.Converters
{
    public class FirstDayOfTheMonthConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string result = string.Empty;

            if (values != null)
            {
                if (values.Length == 2)
                {
                    DateTime? scheduledDate = values[0] as DateTime?;
                    List<DateTime> firstDayOfWeekDates = values[1] as List<DateTime>;

                    if (scheduledDate.HasValue && firstDayOfWeekDates != null)
                    {
                        // The match is against the date part at midnight, so list entries that
                        // carry a time of day never match. In an English culture a listed 1 March
                        // gives "Mar 1", while an unlisted 7 March uses the custom format " d" and
                        // gives " 7" with a leading space.
                        if (firstDayOfWeekDates.Any(x => x == scheduledDate.Value.Date))
                        {
                            result = string.Format("{0:MMM d}", scheduledDate);
                        }
                        else
                        {
                            result = string.Format("{0: d}", scheduledDate);
                        }
                    }
                }
            }

            return result;
        }
    }
}
