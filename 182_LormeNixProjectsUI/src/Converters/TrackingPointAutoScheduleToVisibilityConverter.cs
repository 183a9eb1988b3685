/*
 * Shows an element when some calendar is triggered by the given tracking point and has
 * auto-scheduling enabled for the given facility. The bindings are a tracking point id, a calendar
 * list and a facility id, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.Utilities.UI.Converters;

namespace LormeNix.Projects.UI.Converters
{
	public sealed class TrackingPointAutoScheduleToVisibilityConverter : OneWayToTargetMultiValueConverter
	{
		public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// we must have 3 parameters
			if (values.Length == 3 && values[0] is Guid && values[1] is IEnumerable<Calendar> && values[2] is Guid)
			{
				Guid trackingPointId = (Guid)values[0];
				IEnumerable<Calendar> calendars = (IEnumerable<Calendar>)values[1];
				Guid facilityId = (Guid)values[2];
				// Both conditions must hold on the same calendar. It needs a sequence-id trigger
				// for this tracking point and an enabled auto-schedule setting for this facility.
				// If they hold on different calendars, the result is Collapsed.
				if (
				    calendars.Any(
				            c => c.TriggerCollection.Any(y => y.TriggerType == CalendarTriggerType.SequenceId && y.ConfigureTrackingPointId == trackingPointId)
				            && c.FacilityCalendarsCollection.Any(fcc => fcc.AutoScheduleSettings.IsEnabled && fcc.FacilitiesId == facilityId)))
					return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}
	}
}
