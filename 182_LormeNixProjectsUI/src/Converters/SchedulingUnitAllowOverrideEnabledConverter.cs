using System;
using System.Windows;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// This converter is used to convert a scheduling unit wrapper into a bool that
	/// can be for IsEnabled allowing that field to be enabled when Type is Additional,
	/// or Minimum with the calendar allowing override, and disabled otherwise.  Primarily used in the Scheduling UI.
	/// </summary>
	public class SchedulingUnitAllowOverrideEnabledConverter : OneWayToTargetValueConverter
	{

		/// <summary>
		/// Converts the value into a bool if it is a scheduling unit wrapper.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetType">Type of the target.</param>
		/// <param name="parameter">The parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>a boolean of whether allow override is enabled.</returns>
		public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value is LormeNix.Projects.UI.Shared.SchedulingUnitWrapper)
			{
				LormeNix.Projects.UI.Shared.SchedulingUnitWrapper wrapper = (LormeNix.Projects.UI.Shared.SchedulingUnitWrapper)value;
				// Additional can always be edited.
				if (wrapper.SchedulingUnit.UnitSizeCalculationType == SchedulingUnitSizeCalculationType.Additional)
				{
					return true;
				}
				// Minimum can be edited only when the wrapper has a calendar model that allows
				// override. A missing calendar model counts as not allowed.
				if (wrapper.SchedulingUnit.UnitSizeCalculationType == SchedulingUnitSizeCalculationType.Minimum &&
					wrapper.CalendarModel != null && wrapper.CalendarModel.AllowOverRide)
				{
					return true;
				}
			}

			// Override, any other type and any value that is not a wrapper all disable the field.
			return false;
		}

	}

}
