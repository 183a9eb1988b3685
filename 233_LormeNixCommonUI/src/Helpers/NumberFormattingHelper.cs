/*
 * Resolves a country to a .NET specific culture by its CultureId, and uses that culture for number
 * and currency formatting only when the culture's region agrees with the country. The culture list
 * is read once in the static constructor and searched on every call. Both public methods go
 * through GetCurrentCultureOfCountry and then check the RegionInfo display name, and for currency
 * also the ISO currency symbol, before using the culture. If a check fails they return null or the
 * plain rounded string.
 */
using LormeNix.Common.BusinessEntities.Interfaces;
using System;
using System.Globalization;
using System.Linq;

namespace LormeNix.Common.UI.Helpers
{
    public static class NumberFormattingHelper
    {
        static readonly CultureInfo[] _allCultures;
        static NumberFormattingHelper()
        {
            // Only specific cultures are kept because RegionInfo rejects neutral culture names, so
            // new RegionInfo(cultureInfo.Name) below can be built from any match.
            _allCultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures);
        }

        public static NumberFormatInfo GetNumberFormatInfoUsingCountryName(ICountry country)
        {
            NumberFormatInfo numberFormatInfo = null;

            if(country== null || country.Name == null)
            {
                return numberFormatInfo;
            }

            CultureInfo cultureInfo = GetCurrentCultureOfCountry(country);

            // The trimmed display names must be equal by case-sensitive comparison; a CultureId
            // that points at another region gives null.
            if(cultureInfo != null && new RegionInfo(cultureInfo.Name).DisplayName.Trim() == country.Name.Trim())
            {
                numberFormatInfo = cultureInfo.NumberFormat;
            }

            return numberFormatInfo;
        }

        /// <summary>
        /// Always rounds first; with no usable country or culture the result is the rounded value
        /// with the rounding place's digits in the current culture's number format, for example
        /// "1234.50".
        /// </summary>
        public static string GetFormattedCurrency(ICountry country, decimal currencyValue, int roundingPlace = 2)
        {
            // decimal.Round rounds midpoints to even, so 2.345 with roundingPlace 2 becomes 2.34
            // before either format is applied.
            currencyValue = decimal.Round(currencyValue, roundingPlace);

            string formattedCurrencyValue = currencyValue.ToString("F" + roundingPlace);

            if (country == null || country.Name == null || country.CurrencyCode == null || string.IsNullOrEmpty(formattedCurrencyValue))
            {
                return formattedCurrencyValue;
            }

            CultureInfo cultureInfo = GetCurrentCultureOfCountry(country);

            if (cultureInfo != null)
            {
                var regionInfo = new RegionInfo(cultureInfo.Name);
                // The country's currency code is compared untrimmed and case-sensitively against
                // the region's ISO currency code.
                if (regionInfo.DisplayName.Trim() == country.Name.Trim() && regionInfo.ISOCurrencySymbol.Trim() == country.CurrencyCode)
                {
                    formattedCurrencyValue = currencyValue.ToString(string.Format("c{0}", roundingPlace), cultureInfo);
                }
            }

            return formattedCurrencyValue;
        }

        public static CultureInfo GetCurrentCultureOfCountry(ICountry country)
        {
            CultureInfo cultureInfo = null;

            if(country == null || country.Name == null)
            {
                return cultureInfo;
            }

            // Matching uses CultureId alone with an exact, case-sensitive comparison; Name is only
            // checked for null above, and no match gives null.
            cultureInfo = _allCultures.FirstOrDefault(ci => ci.Name == country.CultureId);

            return cultureInfo;
        }
    }
}
