using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Formats a numeric string holding a fraction as a percentage. Non-string, blank or unparsable
	/// input gives null.
	/// </summary>
	public class PercentageConverter : OneWayToTargetValueConverter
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
				decimal percentage = 0;
				if (decimal.TryParse(stringValue, out percentage))
				{
					// "P2" multiplies by 100 and uses the current thread culture. For example,
					// "0.125" shows as 12.50 with the culture's percent symbol.
					return percentage.ToString("P2"); //Always use 2 digits because we cut out extra in other places like the optimizer and BC
				}
			}

			return null;
		}
	}
}
