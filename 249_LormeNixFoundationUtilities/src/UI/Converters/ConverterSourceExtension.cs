using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// A converter with a fixed parameter, usable as a markup extension: it hands each conversion
	/// to the converter it wraps with that parameter (the parameter of the call where none is fixed).
	/// </summary>
	public class ConverterSourceExtension : MarkupExtension, IValueConverter
	{
		private readonly IValueConverter _converter;
		private readonly object _parameter;
		private readonly bool _hasParameter;

		public ConverterSourceExtension(IValueConverter converter)
		{
			_converter = converter ?? throw new ArgumentNullException(nameof(converter));
		}

		public ConverterSourceExtension(IValueConverter converter, object parameter) : this(converter)
		{
			_parameter = parameter;
			_hasParameter = true;
		}

		public override object ProvideValue(IServiceProvider serviceProvider) => this;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return _converter.Convert(value, targetType, _hasParameter ? _parameter : parameter, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return _converter.ConvertBack(value, targetType, _hasParameter ? _parameter : parameter, culture);
		}
	}
}
