using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Parses a whole number, allowing one trailing percent symbol.
	/// </summary>
	public class StringToIntValueConverter : OneWayToTargetValueConverter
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
			if (stringValue != null)
			{
                // The symbol is stripped only when its first occurrence is the last character.
                // "50%" gives 50, while "%50" or "5%0%" stay unparsable.
                if (stringValue.Length > 0 && stringValue.IndexOf(culture.NumberFormat.PercentSymbol) == stringValue.Length - 1)
				{
					stringValue = stringValue.Replace(culture.NumberFormat.PercentSymbol, string.Empty);
				}

				int result = 0;
				// Parsed with the current culture. Decimals such as "12.5" fail and return
				// UnsetValue.
				if (Int32.TryParse(stringValue, out result))
				{
					return result;
				}

                return System.Windows.DependencyProperty.UnsetValue;
			}

			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}
