/*
 * Chooses the "types included" label for a rate group from a bound discount flag. True gives the
 * discount wording and false gives the markup wording.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Administration.Resources;

namespace LormeNix.Admin.UI.Converters
{
    public class LabelRateTypesIncludedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Parsing the value's text accepts a boxed bool or bool-like text. Null or text that
            // does not parse gives null, so no label is shown.
            if (value != null && bool.TryParse(value.ToString(), out bool isDiscount))
            {
                return !isDiscount ? Resource.RateGroup_Markup_TypesIncludedInDiscount : Resource.RateGroup_Discount_TypesIncludedInDiscount;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The value goes back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
