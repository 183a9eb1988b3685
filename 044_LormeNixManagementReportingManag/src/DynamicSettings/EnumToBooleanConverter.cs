using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
	/// <summary>
	/// Binds a radio button to one value of an enum property: checked while the property holds the
	/// value named by the converter parameter; checking it sets the property to that value, and
	/// unchecking leaves the property as it is (the button checked in its place sets it).
	/// </summary>
	public class EnumToBooleanConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || parameter == null)
			{
				return false;
			}

			return string.Equals(value.ToString(), parameter.ToString(), StringComparison.OrdinalIgnoreCase);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is bool) || !(bool)value || parameter == null)
			{
				return Binding.DoNothing;
			}

			var enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
			return enumType.IsEnum ? Enum.Parse(enumType, parameter.ToString(), true) : DependencyProperty.UnsetValue;
		}
	}
}
