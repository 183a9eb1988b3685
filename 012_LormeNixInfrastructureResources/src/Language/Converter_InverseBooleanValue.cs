using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Infrastructure.Resources.Language
{
	/// <summary>
	/// Turns a boolean into its opposite, both ways (a view binds IsEnabled to a flag that disables).
	/// </summary>
	public class Converter_InverseBooleanValue : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool flag ? !flag : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}
	}
}
