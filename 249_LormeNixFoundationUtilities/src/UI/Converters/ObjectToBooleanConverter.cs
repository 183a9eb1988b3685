/*
 * Reverses a boolean mapping: a value equal to TrueResult becomes true, and one equal to
 * FalseResult becomes false. ConvertBack maps a boolean back to those results. Null leaves the
 * target unchanged, and an unset value passes through. Anything else throws: a non-null parameter,
 * a type different from either result, or a value matching neither.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    public class ObjectToBooleanConverter : BooleanConverterBase, IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Binding.DoNothing;
            }

            if (value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            if (parameter != null)
            {
                throw new ArgumentException("Parameter argument has to be null!");
            }

            // Types must match exactly. An int value against long results, or a subclass instance,
            // throws instead of being compared.
            if (!value.GetType().Equals(TrueResult.GetType()))
            {
                throw new ArgumentException("Types of binding source and TrueResult are not the same!");
            }

            if (!value.GetType().Equals(FalseResult.GetType()))
            {
                throw new ArgumentException("Types of binding source and FalseResult are not the same!");
            }

            if (value.Equals(TrueResult))
            {
                return true;
            }

            if (value.Equals(FalseResult))
            {
                return false;
            }

            throw new ArgumentException("Value is different from either TrueResult/FalseResult!");
        }

        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The cast throws when the target sends null or a non-boolean.
            return ((Boolean)value) ? TrueResult : FalseResult;
        }
    }
}
