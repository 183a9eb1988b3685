using System;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Shows an amount in the pricing currency, the currency of the default country, two decimals.
    /// </summary>
    public class PricingCurrencyConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var defaultCountry = CommonApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            return NumberFormattingHelper.GetFormattedCurrency(defaultCountry, System.Convert.ToDecimal(value, CultureInfo.InvariantCulture));
        }
    }
}
