/*
 * Multiplies all bound primitive values as doubles, skipping nulls and non-primitive values such
 * as decimals or strings. With no usable input the product is 1. An IValueConverter passed as the
 * parameter receives the product. Otherwise the product is changed to a primitive target type or
 * returned as a double. A null array gives UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    [ValueConversion(typeof(Double), typeof(Double))]
    [ValueConversion(typeof(float), typeof(float))]
    public sealed class OneWayMultiplyConverter : OneWayToTargetMultiValueConverter
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                Double product = 1;

                foreach(Object value in values)
                {
                    if ((value != null) && (value.GetType().IsPrimitive))
                    {
                        product *= System.Convert.ToDouble(value);
                    }
                }

                if(parameter is IValueConverter)
                {
                    // The inner converter gets the original target type but a null parameter.
                    return (parameter as IValueConverter).Convert(product, targetType, null, culture);
                }

                if(targetType.IsPrimitive)
                {
                    return System.Convert.ChangeType(product, targetType);
                }

                return product;
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
