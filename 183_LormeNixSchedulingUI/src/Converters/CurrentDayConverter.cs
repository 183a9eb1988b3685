using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// True only for a DateTime on today's local date. Null or any other type gives false.
	/// </summary>
	public class CurrentDayConverter : OneWayToTargetValueConverter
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
			if (value != null)
			{
				DateTime? dateTime = value as DateTime?;
				if (dateTime != null && dateTime.HasValue)
				{
					// Only the date parts are compared, so any time of day today matches.
					if (dateTime.Value.Date == DateTime.Today.Date)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
