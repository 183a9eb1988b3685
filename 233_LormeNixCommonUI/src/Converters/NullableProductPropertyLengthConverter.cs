/*
 * Returns null, blank strings and any non-string value, such as a double, unchanged; only
 * non-blank strings reach ProductPropertyLengthConverter's conversion.
 */
using System;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    public class NullableProductPropertyLengthConverter : ProductPropertyLengthConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(value as string)) 
            {
                return value;
            }

            return base.Convert(value, targetType, parameter, culture);
        }
    }
}
