/*
 * Shows a stored fraction as a percentage number, and parses edited text back into a fraction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	public class DecimalToPercentageConverter : IValueConverter
	{
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || value == DependencyProperty.UnsetValue) return null;

			decimal result = default(decimal);

			if (value is decimal) result = (decimal) value;
			else if (value is string)
			{
				if (!decimal.TryParse((string)value, out result))
					return value;
			}
			else return value;

			// For example, 0.12345 times 100 rounds to 12.345, with four decimal places at most;
			// input that is neither a decimal nor parseable text is returned unchanged.
			return Math.Round(result * 100, 4);
		}

		public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || value == DependencyProperty.UnsetValue) return null;

			if (value is string)
			{
				var result = default(decimal);
				var stringValue = (string)value;
				stringValue = stringValue.Trim();
				// A percent sign at the end is removed, so "12.5%" becomes "12.5" before parsing.
				if (stringValue.IndexOf("%") == stringValue.Length - 1) stringValue = stringValue.Replace("%", "");
				// StringHelper.ZeroIfEmpty runs before parsing; a parsed 12.5 is rounded and then
				// divided by 100 to give 0.125, and unparseable text is returned as it is.
				if (decimal.TryParse(StringHelper.ZeroIfEmpty(stringValue), out result))
					return Math.Round(result, 4) / 100;
			}

			return value;
		}
	}
}
