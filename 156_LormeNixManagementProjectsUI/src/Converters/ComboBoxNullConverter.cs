/*
 * Passes values through unchanged toward the control, and on the way back turns an empty Guid into
 * null, so an unselected choice is stored as null rather than an all-zero identifier.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Converters
{
    public class ComboBoxNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
           object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value is Guid)
            {
                var guid = (Guid)value;
                if (guid == Guid.Empty)
                {
                    value = null;
                }
            }
            return value;
        }
    }
}
