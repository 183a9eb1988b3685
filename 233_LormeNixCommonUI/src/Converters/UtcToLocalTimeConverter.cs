/*
 * Converts bound DateTime values to local time for display and back to UTC when they are edited;
 * null passes through as null in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
    public class UtcToLocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? result = null;

            if (value != null)
            {
                // A non-null value must be a DateTime, or the cast throws InvalidCastException.
                // ToLocalTime treats a value whose Kind is Unspecified as UTC.
                result = ((DateTime)value).ToLocalTime();
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? result = null;

            if (value != null)
            {
                // ToUniversalTime treats a value whose Kind is Unspecified as local time.
                result = ((DateTime)value).ToUniversalTime();
            }

            return result;
        }
    }
}
