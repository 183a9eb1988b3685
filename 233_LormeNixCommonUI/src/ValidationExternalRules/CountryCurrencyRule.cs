/*
 * Validates that a value parses as a decimal under the number culture of a chosen country. The
 * default-country rule picks the country flagged IsDefault from the application's country list,
 * while the trading-country rule uses the bound data item. Both go through one shared method that
 * treats blank input as zero and, when no culture is resolved, falls back to a plain decimal
 * parse.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.Helpers;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Common.UI.ValidationExternalRules
{
    /// <summary>
    /// Validation Rule for checking the currency format based on the application's default
    /// country.
    /// </summary>
    public class DefaultCountryCurrencyRule : RuleBase
    {
        protected virtual Country ValidatingCountry { get; set; }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // FirstOrDefault gives null when no country is flagged default, and that null is what
            // the shared method receives.
            ValidatingCountry = CommonApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);

            return ValidateCurrencyFormatUsingCountry(value);
        }

        public ValidationResult ValidateCurrencyFormatUsingCountry(object value)
        {
            CultureInfo currentCulture = NumberFormattingHelper.GetCurrentCultureOfCountry(ValidatingCountry);

            // Null, empty or whitespace input becomes 0, so an empty field passes.
            if (String.IsNullOrWhiteSpace(Convert.ToString(value)))
            {
                value = 0;
            }

            string number = value.ToString();
            decimal result;

            if (currentCulture != null)
            {
                var currencyValue = Convert.ToString(value, currentCulture);
                // Currency style accepts the culture's currency symbol, group separators and
                // parentheses around negatives.
                const NumberStyles style = NumberStyles.Currency;

                if (!decimal.TryParse(currencyValue, style, currentCulture, out result))
                {
                    return new ValidationResult(false, base.Message);
                }
            }
            else
            {
                if (!decimal.TryParse(number, out result))
                {
                    return new ValidationResult(false, base.Message);
                }
            }
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Validation Rule for checking the currency format. It validates the currency format
    /// based on the trading country instead of default country.
    /// </summary>
    public class TradingCountryCurrencyRule : DefaultCountryCurrencyRule
    {
        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            // A data item that isn't a Country yields null here.
            ValidatingCountry = DataItem as Country;

            return ValidateCurrencyFormatUsingCountry(value);
        }
    }
}
