using System;
using System.Globalization;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// Lets null through unconverted, both ways; other values go to the wrapped converter.
	/// </summary>
	public class NullHandlingConverter : ValueConverterDecorator
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == null ? null : this.Converter.Convert(value, targetType, parameter, culture);
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == null ? null : this.Converter.ConvertBack(value, targetType, parameter, culture);
		}
	}
}
