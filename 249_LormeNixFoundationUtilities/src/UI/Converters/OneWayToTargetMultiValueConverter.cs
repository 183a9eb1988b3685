using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	/// <summary>
	/// Base for multi-value converters that only convert from the sources to the target; binding
	/// back throws.
	/// </summary>
	public abstract class OneWayToTargetMultiValueConverter : IMultiValueConverter
	{
		public abstract object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException("This is a one way to target converter!");
		}
	}
}
