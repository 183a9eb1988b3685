/*
 * Maps a CsvDelimiterType to a bool for one delimiter option named in the converter parameter, and
 * maps a checked option back to that delimiter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.View.Converters
{
    public class DelimiterTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parameterText = parameter as String;
            if (value != null && parameterText != null)
            {
                // The value is unboxed directly, so it must be a boxed CsvDelimiterType.
                var delimiter = (CsvDelimiterType)value;
                CsvDelimiterType parameterDelimiter;
                // The parameter is parsed as an enum member name, case-sensitively; a parameter
                // that fails to parse gives false.
                if (Enum.TryParse(parameterText, out parameterDelimiter))
                {
                    return delimiter == parameterDelimiter;
                }
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parameterText = parameter as String;
            CsvDelimiterType parameterDelimiter;
            // Only a true value yields a delimiter. Unchecking an option, or an unparsable
            // parameter, returns null instead.
            if (value != null && parameterText != null && (bool)value && Enum.TryParse(parameterText, out parameterDelimiter))
            {
                return parameterDelimiter;
            }

            return null;
        }
    }
}
