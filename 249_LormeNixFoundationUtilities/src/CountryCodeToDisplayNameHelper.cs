using System;
using System.Globalization;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>The names of countries as an address shows them.</summary>
	public static class CountryCodeToDisplayNameHelper
	{
		/// <summary>
		/// The display name of the country that a region code or culture name ("US", "en-CA")
		/// stands for, in the language of the installed framework (RegionInfo.DisplayName); a text
		/// that names no region, such as a country name already, comes back as it is.
		/// </summary>
		public static string ConvertCountryCodeToDisplayName(string countryCode, CultureInfo culture)
		{
			if (string.IsNullOrWhiteSpace(countryCode))
			{
				return countryCode;
			}
			try
			{
				return new RegionInfo(countryCode.Trim()).DisplayName;
			}
			catch (ArgumentException)
			{
				return countryCode;
			}
		}
	}
}
