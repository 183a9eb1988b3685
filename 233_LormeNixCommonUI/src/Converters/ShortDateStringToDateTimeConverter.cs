/*
 * Convert parses the value's text into a DateTime and yields null when the value is null or cannot
 * be parsed. ConvertBack formats a DateTime as a short date string and returns "" for anything
 * else.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    public class ShortDateStringToDateTimeConverter : IValueConverter
    {
        #region Public Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime result;
            // Both the parsing and ToShortDateString use the thread's current culture, not the
            // culture argument.
            if (value != null && DateTime.TryParse(value.ToString(), out result))
            {
                return result;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime? dt = value as DateTime?;
            if (!dt.HasValue)
            {
                return "";
            }
            return dt.Value.ToShortDateString();
        }
        #endregion
    }
}
