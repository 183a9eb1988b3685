/*
 * Passes a bound business property value through to the target, translating database and missing
 * values.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    [ValueConversion(typeof(Object), typeof(Object))]
    public class BusinessPropertyToValueConverter : OneWayToTargetValueConverter
    {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // DBNull becomes null, while null itself returns UnsetValue, which makes the
                // binding use its FallbackValue or the property's default.
                if (value == DBNull.Value)
                {
                    return null;
                }

                return value;
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }
    }
}
