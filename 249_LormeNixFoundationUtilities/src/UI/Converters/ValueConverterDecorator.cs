using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// Base for converters that wrap another converter, set in <see cref="Converter"/>, and adjust
	/// what goes into it or comes out of it.
	/// </summary>
	public abstract class ValueConverterDecorator : IValueConverter
	{
		public IValueConverter Converter { get; set; }

		public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

		public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Convert(value, targetType, parameter, culture);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertBack(value, targetType, parameter, culture);
		}
	}
}
