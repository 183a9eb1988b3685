/*
 * Maps a bool to the TrueResult or FalseResult inherited from BooleanConverterBase, and maps those
 * two results back to bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(bool), typeof(object))]
	public class BooleanConverter : BooleanConverterBase, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null source leaves the target untouched, while UnsetValue passes straight through;
			// any other non-bool value, or any non-null parameter, throws.
			if (value == null) return Binding.DoNothing;
			if (value == DependencyProperty.UnsetValue) return DependencyProperty.UnsetValue;

			if (!(value is bool)) throw new ArgumentException("Only boolean value can be passed!");
			if (parameter != null) throw new ArgumentException("Parameter argument has to be null!");

			var result = (bool) value;

			return result ? TrueResult : FalseResult;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// FalseResult is checked first, so if both results are equal, the value converts back
			// to false; anything else yields UnsetValue.
			if (object.Equals(value, FalseResult)) return false;
			if (object.Equals(value, TrueResult)) return true;

			return DependencyProperty.UnsetValue;
		}
	}
}
