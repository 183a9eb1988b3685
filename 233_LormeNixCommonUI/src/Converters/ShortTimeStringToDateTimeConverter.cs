using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Common.UI.Converters
{
	public class ShortTimeStringToDateTimeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// NoCurrentDateDefault gives year 1 for a time-only string instead of today's date.
			if (DateTime.TryParse(value as string, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime dateTime))
			{
				// Moves the year to 1900 while keeping month, day and time, e.g. 0001-01-01 14:30
				// becomes 1900-01-01 14:30.
				DateTime newDateTime = dateTime.AddYears(1900 - dateTime.Year);
				return newDateTime;
			}
			else
			{
				return DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DateTime? date = value as DateTime?;

			// Short Time String adds Localization. For example, a US will see - 12:00 AM
			return date?.ToString(OutputPattern);
		}

		// Here Pattern of ShortTime is being used
		private const string OutputPattern = "t";
	}
}
