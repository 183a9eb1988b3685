using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Formats a numeric string as currency. Non-string, blank or unparsable input gives null.
	/// </summary>
	public class CurrencyConverter : OneWayToTargetValueConverter
	{
		/// <summary>
		/// Convert a value to a target value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The converted value.</returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string stringValue = value as string;
			if (stringValue != null && false == string.IsNullOrWhiteSpace(stringValue))
			{
				decimal currency = 0;
				if (decimal.TryParse(stringValue, out currency))
				{
					// "C2" uses the current thread culture, not the culture argument. Under en-US,
					// "1234.5" becomes "$1,234.50".
					return currency.ToString("C2"); //Always use 2 digits because we cut out extra in other places like the optimizer and BC
				}
			}

			return null;
		}
	}
}
