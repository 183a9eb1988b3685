/*
 * Shows an element when the bound value converts to true, and otherwise uses the Visibility passed
 * as parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(bool), typeof(Visibility))]
	[ValueConversion(typeof(object), typeof(Visibility))]
	public class BooleanToVisibilityConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || value == DependencyProperty.UnsetValue) return null;

			// ChangeType lets numbers and strings work too: 1 becomes true and "False" becomes
			// false, while unconvertible values throw.
			var boolValue = (bool) System.Convert.ChangeType(value, typeof(bool));

			// Without a Visibility parameter, false gives Collapsed; passing Hidden keeps the
			// element's layout space.
			var visibility = (parameter as Visibility?) ?? Visibility.Collapsed;

			return boolValue ? Visibility.Visible : visibility;
		}
	}
}
