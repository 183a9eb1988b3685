/*
 * Shows an element only when the bound value, a boxed int, is greater than one; a count of 0 or 1
 * collapses it.
 */
using System;
using System.Windows;
using System.Globalization;

namespace LormeNix.Projects.UI.Converters
{
	class HomeFacilityVisibleConverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if ((int)value <= 1)
			{
				return Visibility.Collapsed;
			}
			else
			{
				return Visibility.Visible;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
