/*
 * Tests whether the bound value is of a given type, or of the type of a given object.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    [ValueConversion(typeof(object), typeof(bool))]
    public sealed class IsConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value matches only a null parameter, while a non-null value never matches a
            // null parameter.
            if (value == null) return parameter == null ? true : false;
            if (parameter == null) return false;

            // A Type parameter is used as it is, and any other object stands for its runtime type;
            // for example, typeof(Control) matches a Button.
            return (((parameter as Type) ?? parameter.GetType()).IsAssignableFrom(value.GetType()));
        }
    }
}
