/*
 * Chooses the effective-dates label for a rate group from a bound discount flag. True gives the
 * discount label and false gives the markup label.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Administration.Resources;

namespace LormeNix.Admin.UI.Converters
{
    public class LabelEffectiveDatesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value's text is parsed, so both a boxed bool and strings such as "True" or
            // "false" work. A null or unparsable value gives null.
            if (value != null && bool.TryParse(value.ToString(), out bool isDiscount))
            {
                return !isDiscount ? Resource.RateGroup_Markup_EffectiveDates : Resource.RateGroup_Discount_EffectiveDates;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The value is returned unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
