using System;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Shows an amount of the pricing currency in the trading currency, two decimals: the amount by
    /// the trading country's exchange rate (as it is where the country has none), formatted with
    /// that country's currency. The trading country is the converter parameter when it is a country,
    /// else <see cref="TradingCountry"/>; with neither it is the default country, as the pricing
    /// currency converter shows.
    /// </summary>
    public class PricingTradingCurrencyConverter : OneWayToTargetValueConverter
    {
        /// <summary>
        /// The trading country used when the converter parameter is no country.
        /// </summary>
        public ICountry TradingCountry { get; set; }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            ICountry country = parameter as ICountry
                ?? TradingCountry
                ?? CommonApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
            decimal amount = System.Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            if (country != null && !country.IsDefault && country.ExchangeRate.HasValue)
            {
                amount *= country.ExchangeRate.Value;
            }

            return NumberFormattingHelper.GetFormattedCurrency(country, amount);
        }
    }
}
