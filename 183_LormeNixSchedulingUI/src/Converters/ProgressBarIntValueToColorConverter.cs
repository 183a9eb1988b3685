using System;
using System.Globalization;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Scheduling.UI.Converters
{
	/// <summary>
	/// Chooses the full brush at 100 or more, otherwise the available brush.
	/// </summary>
	public class ProgressBarIntValueToColorConverter : OneWayToTargetValueConverter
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
			object trueFount = Application.Current.TryFindResource("availableProgressFillBrush");

			// Only a boxed double is tested, so an int of 100 still gets the available brush. A
			// missing resource key yields null.
			if (value is double && (double)value >= 100)
			{
				trueFount = Application.Current.TryFindResource("fullProgessFillBrush");
			}

			return trueFount;
		}
	}
}
