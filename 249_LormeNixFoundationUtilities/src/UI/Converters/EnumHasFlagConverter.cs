/*
 * Tells whether a bound enum value has the flag given as converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(Enum), typeof(bool))]
	public class EnumHasFlagConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A missing or non-enum value or parameter yields UnsetValue instead of throwing.
			if (value == DependencyProperty.UnsetValue ||
			    (parameter as Enum) == null ||
			    (value as Enum) == null)
			{
				return DependencyProperty.UnsetValue;
			}

			var enumValue = (Enum) value;
			var flagValue = (Enum) parameter;

			// HasFlag tests every bit of the flag, so a zero flag always gives true; the two
			// values must share one enum type.
			return enumValue.HasFlag(flagValue);
		}
	}
}
