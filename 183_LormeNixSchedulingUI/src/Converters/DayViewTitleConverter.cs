using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Builds the day view heading. A non-DateTime value gives an empty string.
	/// </summary>
	public class DayViewTitleConverter : OneWayToTargetValueConverter
	{
		/// <summary>
		/// Convert a value to a target value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">The type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>The converted value.</returns>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string result = string.Empty;

			if (value is DateTime)
			{
				DateTime currentDate = ((DateTime)value).Date;
				// Day and month names follow the current thread culture because no format provider
				// is passed.
				result = string.Format("{0:dddd, MMMM d, yyyy}", currentDate);
			}

			return result;
		}
	}
}
