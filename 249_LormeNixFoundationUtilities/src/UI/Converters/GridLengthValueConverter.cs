/*
 * Passes values through WPF's GridLengthConverter, turning numbers or strings into GridLength and
 * back into targetType.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(double), typeof(GridLength))]
	[ValueConversion(typeof(float), typeof(GridLength))]
	public sealed class GridLengthValueConverter : IValueConverter
	{
		private readonly GridLengthConverter _converter = new GridLengthConverter();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// ConvertFrom accepts numbers and strings such as "Auto", "2*" or "150"; values it
			// cannot handle make it throw.
			return _converter.ConvertFrom(value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return _converter.ConvertTo(value, targetType);
		}
	}
}
