using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Fusion.Model
{
    /// <summary>
    /// The loaded countries that this machine can format for: a country is registered where its
    /// culture is one of the machine's specific cultures (the localization screen lists the others
    /// as unregistered).
    /// </summary>
    public sealed partial class ApplicationModel
    {
        /// <summary>
        /// Whether the loaded country of that name is registered; no name, or a name no loaded
        /// country has, is not.
        /// </summary>
        public static bool IsCountryRegistered(string countryName)
        {
            return countryName != null && Countries.Any(country => country.Name == countryName && IsRegistered(country));
        }

        /// <summary>
        /// Whether the default country among the loaded ones is registered.
        /// </summary>
        public static bool IsDefaultCountryRegistered()
        {
            return Countries.Any(country => country.IsDefault && IsRegistered(country));
        }

        private static bool IsRegistered(Country country)
        {
            return CultureInfo.GetCultures(CultureTypes.SpecificCultures).Any(culture => culture.Name == country.CultureId);
        }
    }
}
