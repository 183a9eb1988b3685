/*
 * Passes null, double and float values to the base length converter and returns UnsetValue for any
 * other type, so the binding treats non-numeric sources as having no value.
 */
using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Units.UI;

namespace LormeNix.Projects.UI.Converters
{
    public class AddMaterialLengthConverter : LormeNix.Foundation.Units.UI.LengthConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && !(value is double) && !(value is float))
                return DependencyProperty.UnsetValue;

            return base.Convert(value, targetType, parameter, culture);
        }
    }
}
