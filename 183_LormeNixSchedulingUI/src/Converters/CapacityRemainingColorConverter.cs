using System;
using System.Windows;
using System.Windows.Media;
using LormeNix.Foundation.Utilities.UI.Converters;
using System.Globalization;

namespace LormeNix.Scheduling.UI.Converters
{
    /// <summary>
    /// Red for a negative remaining capacity, otherwise the SolidColorBrush passed as converter
    /// parameter.
    /// </summary>
    public class CapacityRemainingColorConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// Convert a value to a target value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The converted value.</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object result = DependencyProperty.UnsetValue;

            decimal capacity;
            // Parsed from its string form, so numeric types and numeric strings are both accepted.
            if (value != null && decimal.TryParse(value.ToString(), out capacity))
            {
                if (capacity < Decimal.Zero)
                {
                    result = Brushes.Red;
                }
                else
                {
                    // Without a SolidColorBrush parameter, a non-negative value yields UnsetValue
                    // and the binding falls back.
                    var brush = parameter as SolidColorBrush;
                    if (brush != null)
                    {
                        result = brush;
                    }
                }
            }

            return result;
        }
    }
}
