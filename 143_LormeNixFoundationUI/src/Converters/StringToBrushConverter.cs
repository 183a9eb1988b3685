using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Converters
{
	/// <summary>
	/// A colour kept as text (a brush's or colour's text, "#AARRGGBB", or a colour's name, as the
	/// admin screens store a work station's display colour) as a frozen solid brush; no text or a
	/// text that names no colour gives UnsetValue.
	/// </summary>
	public class StringToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string text = value as string;
			if (string.IsNullOrWhiteSpace(text))
			{
				return DependencyProperty.UnsetValue;
			}

			try
			{
				var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(text.Trim()));
				brush.Freeze();
				return brush;
			}
			catch (FormatException)
			{
				return DependencyProperty.UnsetValue;
			}
		}

		/// <summary>A solid brush's colour as text ("#AARRGGBB"); anything else is not given back.</summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var brush = value as SolidColorBrush;
			return brush != null ? brush.Color.ToString(CultureInfo.InvariantCulture) : Binding.DoNothing;
		}
	}
}
