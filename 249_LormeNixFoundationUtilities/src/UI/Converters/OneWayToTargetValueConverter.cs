using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// Base for converters that only convert from the source to the target; binding back throws.
	/// </summary>
	public abstract class OneWayToTargetValueConverter : IValueConverter
	{
		public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("This is a one way to target converter!");
		}
	}
}
