/*
 * Hides an element when a bound float or int is zero and shows it when the number is nonzero.
 * Values of any other type are hidden.
 */
using System;
using System.Windows;

namespace LormeNix.Projects.UI.Converters
{
	public class ZeroValueToVisibilityConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// this is fallback for when value doesn't match anything
			Visibility returnValue = Visibility.Collapsed;

			// Only boxed float and int are tested. A decimal, double or long zero or nonzero value
			// keeps the Collapsed fallback.
			if (value is float)
				returnValue = (float)value == 0 ? 
					Visibility.Collapsed : Visibility.Visible;

			// The two type checks cannot both match, so the order of these tests does not matter.
			if (value is int)
				returnValue = (int)value == 0 ?
					Visibility.Collapsed : Visibility.Visible;

			return returnValue;
		}

		#region Implementation of IValueConverter

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
