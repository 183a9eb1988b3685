/*
 * Totals the unit sizes of calendar entries whose scheduled day falls within an inclusive date
 * range, optionally limited to selected workstations, and rounds the total to two decimals. It
 * counts either servicing periods or scheduled entities. The static Convert is shared with
 * TotalCapacityConverter and the remaining-capacity converters, which pass reordered arrays.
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
    public class TotalUnitSizeConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameters of this method are not being used because that is too slow,
            // so i have created a static method that does get used and i am calling it 
            // with the appropriate values.
            return Convert(values);
        }

        /// <summary>
        /// Needs nine values: [0] start, [1] end, [2] entries, [5] completed-exclusion flag, [6]
        /// selected stations and [7] servicing flag; [3], [4] and [8] are ignored. Any type
        /// mismatch, including a null selection, returns UnsetValue.
        /// </summary>
        internal static object Convert(params object[] values)
        {
            object result = DependencyProperty.UnsetValue;

            if (values.Length == 9
                && values[0] is DateTime
                && values[1] is DateTime
                && values[2] is IEnumerable<IScheduledCalendarEntry>
                && values[5] is bool
                && values[6] is IEnumerable<WorkStation>
                && values[7] is bool)
            {
                DateTime startDate = (DateTime)values[0];
                DateTime endDate = (DateTime)values[1];
                bool includePastScheduledEntries = (bool)values[5];
                IEnumerable<WorkStation> selectedWorkStations = (IEnumerable<WorkStation>)values[6];

                // Computing summations either for Service Periods or for ScheduledEntities
                IEnumerable<IScheduledCalendarEntry> calendarEntries;

                // True keeps only ServicingPeriod items and false only ScheduledEntity items;
                // other entries are dropped.
                if ((bool)values[7])
                {
                    calendarEntries = ((IEnumerable)values[2]).OfType<ServicingPeriod>();
                }
                else
                {
                    calendarEntries = ((IEnumerable)values[2]).OfType<ScheduledEntity>();
                }

                // When this flag is true, entries marked IsCompleted are left out; when it is
                // false, every entry counts.
                if (includePastScheduledEntries)
                {
                    // Only the day part is compared and an empty selection matches every station.
                    // Example: units 3.456 and 1.2 inside the range sum to 4.656 and round to
                    // 4.66, while an entry dated the day after end is skipped.
                    result = Math.Round(calendarEntries
                                        .Where(x => !x.IsCompleted
                                                        && x.ScheduledDate.Date >= startDate.Date
                                                        && x.ScheduledDate.Date <= endDate.Date
                                                        && (!selectedWorkStations.Any() || selectedWorkStations.Any(ws => ws.Id == x.WorkStationsID)))
                                        .Sum(x => x.UnitSize), 2);
                }
                else
                {
                    result = Math.Round(calendarEntries
                                        .Where(x => x.ScheduledDate.Date >= startDate.Date
                                                && x.ScheduledDate.Date <= endDate.Date
                                                && (!selectedWorkStations.Any() || selectedWorkStations.Any(ws => ws.Id == x.WorkStationsID)))
                                        .Sum(x => x.UnitSize), 2);
                }
            }

            return result;
        }

        #endregion
    }
}
