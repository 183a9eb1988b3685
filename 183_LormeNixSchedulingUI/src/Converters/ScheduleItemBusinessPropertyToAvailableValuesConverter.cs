/*
 * Supplies lookup values for a business-property grid cell only on the row of the selected
 * calendar entry, so other rows keep their current value.
 */
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Scheduling.UI.Main;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Scheduling.UI.Converters
{
	public class ScheduleItemBusinessPropertyToAvailableValuesConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values != null && values.Length == 3)
			{
				IScheduleCalendarEntry scheduleItem = values[0] as IScheduleCalendarEntry;
				SchedulingBusinessPropertyGridColumnData data = values[1] as SchedulingBusinessPropertyGridColumnData;
                IScheduleCalendarEntry selectedEntry = values[2] as IScheduleCalendarEntry;

				// The entries are compared by reference, and for any other row Binding.DoNothing
				// leaves the target untouched. A wrong value count, or a failed cast of the item
				// or the column data, returns null.
				if ((scheduleItem != null) && (data != null))
				{
                    //return values only for the selected entry, otherwise show binding does nothing
					return scheduleItem == selectedEntry ? data.GetLookupValues(scheduleItem) : Binding.DoNothing;
				}
			}
			return null;
		}
	}
}
