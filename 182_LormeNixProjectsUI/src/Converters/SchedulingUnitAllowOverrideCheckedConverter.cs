using System;
using System.Windows;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.Scheduling;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// Converter that is currently used to convert the allow override value between the various forms necessary for 
	/// the unit binding AND the model binding.
	/// </summary>
	public class SchedulingUnitAllowOverrideCheckedConverter : IValueConverter
	{

		/// <summary>
		/// Converts the Allow override UnitSizeCalculationType binding to a bool.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>
		/// the overridden bool.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Both Additional and Override show as checked. Any other type, or a value that is not
			// this enum, shows as unchecked.
			if (value is SchedulingUnitSizeCalculationType)
			{
				SchedulingUnitSizeCalculationType type = (SchedulingUnitSizeCalculationType)value;
				return (type == SchedulingUnitSizeCalculationType.Additional || type == SchedulingUnitSizeCalculationType.Override);
			}

			return false;
		}

		/// <summary>
		/// Converts the allow override bool binding to a SchedulingUnitSizeCalculationType.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>the overridden UnitSizeCalculationType</returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A non-bool value leaves the source untouched, because UnsetValue tells the binding
			// that no value was produced.
			if (value == null || !(value is bool))
			{
				return DependencyProperty.UnsetValue;
			}
			// Checking always gives Additional and unchecking gives Minimum. So a unit that was
			// Override becomes Additional once the box is toggled.
			return (bool)value ? SchedulingUnitSizeCalculationType.Additional : SchedulingUnitSizeCalculationType.Minimum;
		}

	}

}
