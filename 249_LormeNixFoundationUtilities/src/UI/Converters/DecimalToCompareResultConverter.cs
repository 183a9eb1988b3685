/*
 * Compares the first two bound values as decimals and returns decimal.Compare's result, or
 * UnsetValue when either value is missing or is not a decimal; any extra values are ignored.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class DecimalToCompareResultConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null ||
                (values.Count()) < 2 ||
                values.First() == null ||
                values.First() == DependencyProperty.UnsetValue ||
                values[1] == null ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // The as-casts give null for every other type, including int and double, so only boxed
            // decimals get compared.
            var decimal1 = values[0] as decimal?;
            var decimal2 = values[1] as decimal?;

            // The result is -1, 0 or 1; for example, 2.5 against 3 gives -1.
            if (decimal1 != null && decimal2 != null) return decimal.Compare((decimal) decimal1, (decimal) decimal2);

            return DependencyProperty.UnsetValue;
        }
    }
}
