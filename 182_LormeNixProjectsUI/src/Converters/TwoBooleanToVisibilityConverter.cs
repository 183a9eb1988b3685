/*
 * Shows an element only when both of two bound booleans are true.
 */
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
	public class TwoBooleanToVisibilityConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// These unboxing casts throw if either binding does not yet hold a bool, for example
			// while it is unset.
			var valueOne = (bool)values[0];
			var valueTwo = (bool) values[1];
			return valueOne & valueTwo ? Visibility.Visible : Visibility.Collapsed;
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}

		#endregion
	}
}
