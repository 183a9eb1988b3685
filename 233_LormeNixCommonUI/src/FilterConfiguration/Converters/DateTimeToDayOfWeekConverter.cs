/*
 * Shows the weekday of a date that arrives either as a DateTime or as text. The class has no
 * access modifier, so it is internal to its assembly.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    class DateTimeToDayOfWeekConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            DateTime date;

            if (value is DateTime)
            {
                date = (DateTime)value;
                return date.DayOfWeek;
            }
            else
            {
                var strValue = value as string;

                if (strValue != null)
                {
                    if (string.IsNullOrWhiteSpace(strValue))
                    {
                        // Blank text gives an empty string rather than UnsetValue. Text that fails
                        // DateTime.TryParse under the current culture, and any other type, falls
                        // through to UnsetValue.
                        return string.Empty;
                    }

                    if (DateTime.TryParse(strValue, out date))
                    {
                        return date.DayOfWeek;
                    }
                }
            }

            return DependencyProperty.UnsetValue;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
