/*
 * Returns the Then or Else dependency property value for a bool, and maps either of them back to
 * bool.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(bool), typeof(object))]
	public sealed class IfElseConverter : IfElseConverterBase, IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var b = value as bool?;

			// Non-bool values, including null, give UnsetValue.
			if (b == null) return DependencyProperty.UnsetValue;

			return b.Value ? Then : Else;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Then is checked first, so if Then and Else are equal, the value converts back to
			// true.
			if (object.Equals(value, Then)) return true;
			if (object.Equals(value, Else)) return false;

			return DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Freezable needs this override to create new instances when cloning.
		/// </summary>
		protected override Freezable CreateInstanceCore()
		{
			return new IfElseConverter();
		}
	}
}
