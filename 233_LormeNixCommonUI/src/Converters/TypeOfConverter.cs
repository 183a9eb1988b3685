/*
 * Returns the runtime Type of the bound value, or null for null; for example, a boxed 5 gives
 * System.Int32.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;

namespace LormeNix.Common.UI.Converters
{
    public class TypeOfConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return value.GetType();
            }

            return null;
        }
    }
 }
