/*
 * Joins two bound name parts as "second, first": values[1] is written before the comma and
 * values[0] after it. Unset values become empty strings, and when both are unset the result is
 * empty instead of ", ".
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
    public class LastNameCommaFirstNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue && values[1] == DependencyProperty.UnsetValue)
            {
                return String.Empty;
            }
            else
            {
                // If only values[0] is unset and values[1] is "Smith", the output is "Smith, "
                // with a trailing separator.
                return string.Format("{1}, {0}", values[0] == DependencyProperty.UnsetValue ? string.Empty : values[0],
                                                 values[1] == DependencyProperty.UnsetValue? string.Empty: values[1]);
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
