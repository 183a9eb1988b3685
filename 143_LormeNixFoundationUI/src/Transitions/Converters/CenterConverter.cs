/*
 * Halves a bound number, so 300 becomes 150, and returns UnsetValue for null so the binding uses
 * its fallback value.
 */
using System;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Foundation.UI.Transitions.Converters
{
    internal class CenterConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value == null ? DependencyProperty.UnsetValue : System.Convert.ToDouble(value) / 2d;
        }
    }
}
