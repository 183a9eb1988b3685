/*
 * Gives a SemiBold font weight for a boxed true and Regular for false, null or any non-bool value;
 * it works one way only, as ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
	public sealed class BoolToSemiBoldConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var weight = FontWeights.Regular;

			if (value is bool)
			{
				var boolValue = (bool)value;
				if (boolValue)
				{
					weight = FontWeights.SemiBold;
				}
			}

			return weight;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
