/*
 * Turns a country code bound as a string into the country's display name through
 * CountryCodeToDisplayNameHelper, using the binding culture; a value that is not a string reaches
 * the helper as null.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Used to convert Countrycode to Display Name of country
    /// </summary>
    public class CountryDisplayNameConverter: OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return CountryCodeToDisplayNameHelper.ConvertCountryCodeToDisplayName(value as string, culture);
            
        }
    }
}
