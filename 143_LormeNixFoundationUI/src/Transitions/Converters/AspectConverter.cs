/*
 * Computes a scaled ratio of two bound numbers for a multi-binding, giving UnsetValue when there
 * are not exactly two values or the result is not finite.
 */
using System;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Foundation.UI.Transitions.Converters
{
    internal sealed class AspectConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            if (values != null && values.Length == 2)
            {
                // The parameter defaults to 1, so 800 and 600 with no parameter give about 1.333;
                // a zero second value gives infinity or NaN and falls through.
                var x = ((parameter != null) ? System.Convert.ToDouble(parameter) : 1d) * (System.Convert.ToDouble(values[0]) / System.Convert.ToDouble(values[1]));
                if (!(double.IsInfinity(x) || double.IsNaN(x)))
                {
                    return x;
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
