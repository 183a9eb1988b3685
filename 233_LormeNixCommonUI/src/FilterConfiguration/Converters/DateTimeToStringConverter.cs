/*
 * Shows a string that holds a parseable date as a short date with no time part; any other value
 * passes through unchanged in both directions.
 */
using System;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class DateTimeToStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string dateTimeValue = value as string;
            DateTime result;

            // Parsing and formatting both use the current thread culture, not the culture
            // argument.
            if (dateTimeValue != null && DateTime.TryParse(dateTimeValue, out result))
            {
                return result.ToShortDateString();
            }

            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
