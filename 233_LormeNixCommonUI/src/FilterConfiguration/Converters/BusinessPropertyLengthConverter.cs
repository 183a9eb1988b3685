/*
 * Extends LengthConverter so a null business property value passes through unchanged in both
 * directions instead of reaching the base conversion.
 */
using LormeNix.Foundation.Units.UI;
using System;
using System.Globalization;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class BusinessPropertyLengthConverter : LengthConverter
    {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Null is returned before base.Convert runs; ConvertBack below does the same for a
            // cleared input.
            if (value == null)
            {
                return value;
            }

            return base.Convert(value, targetType, parameter, culture);
        }

        public override Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }

            return base.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
