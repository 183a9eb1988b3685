using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// True where a text is not empty, so that a tooltip shows only for cells that hold text.
	/// </summary>
	public class StringToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return !string.IsNullOrWhiteSpace(value as string);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
