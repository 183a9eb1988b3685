/*
 * Computes the capacity left on one date for a scheduling view. It sums the set capacities
 * recorded for that date over a chosen group of work stations, subtracts the unit size already
 * scheduled on that date, and never returns less than zero. The multi-binding entry point forwards
 * to a static overload. CapacityRemainingConverter also calls that overload directly with
 * reordered values, so both depend on the same positional layout.
 */
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LormeNix.Scheduling.UI.Converters
{
    public class CapacityConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(values);
        }

        /// <summary>
        /// Needs exactly nine values with a DateTime first. Any other input yields 0, as does a
        /// null station list, capacity map or station dictionary, or a date missing from the map.
        /// The result is always a boxed decimal.
        /// </summary>
        internal static object Convert(params object[] values)
        {
            decimal totalCapacity = 0;

            // Values:
            // 0: DateTime
            // 1: IEnumerable<WorkStation> selectedWorkStations
            // 2: Dictionary<DateTime, List<WorkStationCapacity>> _workStationCapacities
            // 3: ObservableAvailableItems _availableSchedulingItems
            // 4: SchedulingManagerProxy.Instance.AllWorkStations
            // 5: bool isShiftSelected
            // 6: bool showSystemCapacities
            // 7: IEnumerable<IScheduledItem> scheduledItems

            if (values.Length == 9 && values[0] is DateTime)
            {
                var selectedDate = (DateTime)values[0];

                var selectedWorkStations = values[1] as IEnumerable<WorkStation>;
                var _workStationCapacities = values[2] as Dictionary<DateTime, List<WorkStationCapacity>>;
                var allWorkStations = values[4] as IDictionary<Guid, WorkStation>;
                bool isShiftSelected = values[5] is bool ? (bool)values[5] : false;
                bool showSystemCapacities = values[6] is bool ? (bool)values[6] : false;
                var scheduledItems = values[7] as IEnumerable<IScheduledItem>;

                List<WorkStationCapacity> workStationCapacities;
                if (selectedWorkStations != null && _workStationCapacities != null && allWorkStations != null && _workStationCapacities.TryGetValue(selectedDate, out workStationCapacities))
                {

                    // The station group is chosen in this order: the selected stations when any
                    // are selected; otherwise user-defined stations when system capacities are
                    // shown and no shift is selected; system-defined stations when system
                    // capacities are hidden; and every entry when they are shown with a shift
                    // selected.
                    if (selectedWorkStations.Any())
                    {
                        totalCapacity = _workStationCapacities[selectedDate]
                            .Where(x => selectedWorkStations.Any(y => y.Id == x.WorkStationId))
                            .Sum(x => x.SetCapacity);
                    }
                    else if (showSystemCapacities && !isShiftSelected)
                    {
                        // We want to see the capacities of work stations not selected that are not system defined.
                        var userWorkStations = allWorkStations.Values.Where(x => !x.IsSystemDefined).Select(x => x.Id);
                        totalCapacity = _workStationCapacities[selectedDate].Where(x => userWorkStations.Contains(x.WorkStationId)).Sum(x => x.SetCapacity);
                    }
                    else if (!showSystemCapacities)
                    {
                        // We do NOT want to see the shifts for this value, so we want to only show system defined work stations.
                        var systemWorkStations = allWorkStations.Values.Where(x => x.IsSystemDefined).Select(x => x.Id);
                        totalCapacity = _workStationCapacities[selectedDate].Where(x => systemWorkStations.Contains(x.WorkStationId)).Sum(x => x.SetCapacity);
                    }
                    else
                    {
                        totalCapacity = _workStationCapacities[selectedDate].Sum(x => x.SetCapacity);
                    }

                    if (scheduledItems != null)
                    {
                        // Subtracts what is already booked on that date, passing selectedDate as
                        // both ends of the range and only the calendar entries among
                        // scheduledItems. Example: selected stations with capacities 40 and 25
                        // give 65; with 70 already booked the difference is -5, and the clamp
                        // below returns 0.
                        var totalUnitSize = TotalUnitSizeConverter.Convert(selectedDate, selectedDate, scheduledItems.OfType<IScheduledCalendarEntry>(), null, null, false, selectedWorkStations, true, null);
                        totalCapacity = totalCapacity - (decimal)totalUnitSize;
                    }
                }
            }

            //Cant have negative total units
            return Math.Max(totalCapacity, Decimal.Zero);
        }
    }
}
