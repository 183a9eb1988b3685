/*
 * Works out the capacity left in a date range: it adds each day's set capacities for the relevant
 * workstations, subtracts servicing-period units in that range through
 * TotalUnitSizeConverter.Convert, and clamps the total at zero. The static Convert holds the
 * logic, so the remaining-capacity and progress converters can call it with reordered arrays. It
 * returns a boxed decimal, which is 0 when the inputs don't fit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Converters
{
    public class TotalCapacityConverter : OneWayToTargetMultiValueConverter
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
        /// Expects ten values: [0] start, [1] end, [2] selected stations, [3] capacities by date,
        /// [5] all stations by id, [6] servicing flag, [7] schedule-by-stations flag and [8]
        /// scheduled items; [4] and [9] are not read. Unchecked slots of the wrong type become
        /// null.
        /// </summary>
        internal static object Convert(params object[] values)
        {
            decimal result = 0;

            if (values.Length == 10
                && values[0] is DateTime
                && values[1] is DateTime
                && values[6] is bool
                && values[7] is bool)
            {
                DateTime startDate = (DateTime)values[0];
                DateTime endDate = (DateTime)values[1];
                IEnumerable<WorkStation> selectedWorkStations = values[2] as IEnumerable<WorkStation>;
                Dictionary<DateTime, List<WorkStationCapacity>> setCapacities = values[3] as Dictionary<DateTime, List<WorkStationCapacity>>;
                IDictionary<Guid, WorkStation> allWorkStations = values[5] as IDictionary<Guid, WorkStation>;

                bool isServicingItem = (bool)values[6]; // _isServicingItem
                bool useScheduleByStations = (bool)values[7]; // _useScheduleByStations

                IEnumerable<IScheduledItem> scheduledItems = values[8] as IEnumerable<IScheduledItem>;


                // If the selection, the capacities or the station lookup is missing, both the sum
                // and the subtraction are skipped, giving 0.
                if (selectedWorkStations != null
                    && setCapacities != null && setCapacities.Any() && allWorkStations != null)
                {
                    // Runs once per day, from start to end inclusive. Keys must match exactly,
                    // time of day included, and days absent from the map add nothing.
                    for (DateTime currentDate = startDate; currentDate <= endDate; currentDate = currentDate.AddDays(1))
                    {
                        List<WorkStationCapacity> currentCapacities;
                        if (setCapacities.TryGetValue(currentDate, out currentCapacities))
                        {
                            if (selectedWorkStations.Any())
                            {
                                // A non-empty selection takes precedence: only rows for selected
                                // stations are summed.
                                result += currentCapacities.Where(x => selectedWorkStations.Any(y => y.Id == x.WorkStationId)).Sum(x => x.SetCapacity);
                            }
                            else
                            {
                                // With no selection the flags decide: by stations for a
                                // non-servicing item sums user-defined stations, not by stations
                                // sums system-defined ones, and by stations for a servicing item
                                // sums every row.
                                if (useScheduleByStations && !isServicingItem)
                                {
                                    var userWorkStations = allWorkStations.Values.Where(x => !x.IsSystemDefined).Select(x => x.Id);

                                    result += currentCapacities.Where(x => userWorkStations.Contains(x.WorkStationId)).Sum(x => x.SetCapacity);
                                }
                                else if (!useScheduleByStations)
                                {
                                    var systemWorkStations = allWorkStations.Values.Where(x => x.IsSystemDefined).Select(x => x.Id);

                                    result += currentCapacities.Where(x => systemWorkStations.Contains(x.WorkStationId)).Sum(x => x.SetCapacity);
                                }
                                else
                                {
                                    result += currentCapacities.Sum(x => x.SetCapacity);
                                }
                            }
                        }
                    }

                    // Removing ScheduledItems capacities to get to remaining capacities
                    if (scheduledItems != null)
                    {
                        // Counts servicing periods in the range, completed ones included, limited
                        // by the same selection; an empty selection means all stations.
                        var scheduledUnitSize = TotalUnitSizeConverter.Convert(values[0], values[1], scheduledItems.OfType<IScheduledCalendarEntry>(), null, null, false, selectedWorkStations, true, null);
                        // This subtraction only runs when capacities were found and scheduled
                        // items are given. Example: capacity 40 with 12 scheduled
                        // gives 28, and capacity 10 with 15 scheduled is clamped to 0.
                        result -= (decimal)scheduledUnitSize;
                    }
                }
            }

            // This also covers failed validation, where result was never changed.
            return Math.Max(result, 0);
        }

        #endregion
    }
}
