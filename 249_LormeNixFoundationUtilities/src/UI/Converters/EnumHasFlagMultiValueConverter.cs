/*
 * Multi-binding form of the flag test: the first value is the enum, and the second is the flag to
 * look for.
 */
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	public class EnumHasFlagMultiValueConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Both values must be enums, or the result is UnsetValue; any values after the second
			// are ignored.
			if (values == null ||
			    (values.Length) < 2 ||
			    values[0] == DependencyProperty.UnsetValue ||
			    !(values[0] is Enum) ||
			    values[1] == DependencyProperty.UnsetValue ||
			    !(values[1] is Enum))
			{
				return DependencyProperty.UnsetValue;
			}

			var enumValue = (Enum) values[0];
			var flagValue = (Enum) values[1];

			// With Read|Write and Write this gives true; HasFlag throws if the two enum types
			// differ.
			return enumValue.HasFlag(flagValue);
		}
	}
}
