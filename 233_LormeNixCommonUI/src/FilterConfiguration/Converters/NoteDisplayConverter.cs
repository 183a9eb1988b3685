/*
 * Shortens a note for display to its first line followed by "...". Single-line text, blank text
 * and non-strings are left as they are, and ConvertBack returns its input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class NoteDisplayConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            string strValue = value as string;
            if (strValue != null && !string.IsNullOrWhiteSpace(strValue))
            {
                // Searches for Environment.NewLine, which is "\r\n" on Windows, so text broken
                // only by "\n" is not cut. Example: "Call back\r\nDetails" gives "Call back...".
                int newLineIndex = strValue.IndexOf(Environment.NewLine);
                if (newLineIndex == -1)
                {
                    return value;
                }
                else
                {
                    return strValue.Remove(newLineIndex) + "...";
                }
            }

            return value;
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
