/*
 * Sums the unit sizes of calendar entries scheduled on one given day, optionally limited to
 * selected workstations, and rounds to two decimals. It is the single-day counterpart of
 * TotalUnitSizeConverter and, like it, returns UnsetValue when the inputs don't fit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Converters
{
    public class UnitSizeConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameters of this method are not being used because that is too slow,
            // so i have created a static method that does get used and i am calling it 
            // with the appropriate values.
            return Convert (values);
        }

        /// <summary>
        /// Needs seven values: [0] day, [1] entries, [4] completed-exclusion flag, [5] selected
        /// stations and [6] servicing flag; [2] and [3] are ignored. A null selection fails the
        /// type check.
        /// </summary>
        internal static object Convert(params object[] values)
        {
            object result = DependencyProperty.UnsetValue;

            if (values.Length == 7
                && values[0] is DateTime
                && values[1] is IEnumerable<IScheduledCalendarEntry>
                && values[4] is bool
                && values[5] is IEnumerable<WorkStation>
                && values[6] is bool)
            {
                DateTime scheduledDate = (DateTime)values[0];
                bool includePastScheduledEntries = (bool)values[4];
                IEnumerable<WorkStation> selectedWorkStations = (IEnumerable<WorkStation>)values[5];

                // Computing summations either for Service Periods or for ScheduledEntities
                IEnumerable<IScheduledCalendarEntry> calendarEntries;

                // True keeps ServicingPeriod items and false keeps ScheduledEntity items; anything
                // else in the list is dropped.
                if ((bool)values[6])
                {
                    calendarEntries = ((IEnumerable)values[1]).OfType<ServicingPeriod>();
                }
                else
                {
                    calendarEntries = ((IEnumerable)values[1]).OfType<ScheduledEntity>();
                }

                // A true flag leaves out entries marked IsCompleted; false counts them too.
                if (includePastScheduledEntries)
                {

                    // Only the day part is compared, so entries at 08:00 and 17:00 on that day
                    // both count, for example 2.5 and 1.25 summing to 3.75. With an empty
                    // selection every station matches.
                    result = Math.Round(calendarEntries
                                        .Where(x => x.ScheduledDate.Date == scheduledDate.Date
                                                && !x.IsCompleted
                                                && (!selectedWorkStations.Any() || selectedWorkStations.Any(ws => ws.Id == x.WorkStationsID)))
                                        .Sum(x => x.UnitSize),2);
                }
                else
                {
                    result = Math.Round(calendarEntries
                                        .Where(x => x.ScheduledDate.Date == scheduledDate.Date
                                                && (!selectedWorkStations.Any() || selectedWorkStations.Any(ws => ws.Id == x.WorkStationsID)))
                                        .Sum(x => x.UnitSize),2);
                }
            }

            return result;
        }

        #endregion
    }
}
