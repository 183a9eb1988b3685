/*
 * Yields whether the bound value equals the converter parameter, inverted when InvertResult is
 * set.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	[ValueConversion(typeof(object), typeof(bool))]
	public class EqualsConverter : OneWayToTargetValueConverter
	{
		private bool _invertResult;

		public bool InvertResult
		{
			get { return _invertResult; }
			set { _invertResult = value; }
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null source leaves the target unchanged rather than producing false.
			if (value == null) return Binding.DoNothing;
			if (value == DependencyProperty.UnsetValue) return DependencyProperty.UnsetValue;
			
			// The value's own Equals is used, so a boxed int 1 does not equal the string "1" that
			// a plain XAML parameter supplies.
			var result = value.Equals(parameter);

			return _invertResult ? !result : result;
		}	
	}
}
