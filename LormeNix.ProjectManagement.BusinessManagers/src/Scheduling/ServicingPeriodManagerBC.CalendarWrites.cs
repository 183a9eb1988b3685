using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The servicing period writes of the scheduling screens (part 183): the attributes a period
    /// shows on the calendar brought into step with its values, and a period moved to another work
    /// station on its day.
    /// </summary>
    public partial class ServicingPeriodManagerBC
    {
        /// <summary>
        /// Brings the attributes the calendar shows of the period (its type, name, date, priority,
        /// unit size, work station and completion, as the servicing period business object's
        /// properties) into step with its values: each attribute is updated where the period has
        /// it, else added, named as its property.
        /// </summary>
        public void UpdateSchedulingAttributesInfo(ServicingPeriod servicingPeriod)
        {
            if (servicingPeriod == null)
            {
                throw new ArgumentNullException(nameof(servicingPeriod));
            }

            string workStationName = servicingPeriod.WorkStationsID == Guid.Empty
                ? string.Empty
                : ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>().Get(servicingPeriod.WorkStationsID)?.Name ?? string.Empty;
            var values = new List<KeyValuePair<Guid, string>>
            {
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyType, servicingPeriod.PeriodType?.Value ?? string.Empty),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyName, servicingPeriod.Name ?? string.Empty),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyScheduledDate,
                    servicingPeriod.IsScheduled ? servicingPeriod.ScheduledDate.ToShortDateString() : string.Empty),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyScheduledPriority, servicingPeriod.ScheduledPriority.ToString(CultureInfo.CurrentCulture)),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyUnitSize, servicingPeriod.UnitSize.ToString(CultureInfo.CurrentCulture)),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyWorkStationName, workStationName),
                new KeyValuePair<Guid, string>(Metadata.ServicingPeriodBusinessPropertyIsCompleted, servicingPeriod.IsCompleted.ToString(CultureInfo.CurrentCulture))
            };

            int sortOrder = 0;
            foreach (KeyValuePair<Guid, string> value in values)
            {
                SchedulingAttributesInfo attributesInfo = servicingPeriod.AttributesInfoList.FirstOrDefault(info => info.MetaDataPropertyID == value.Key);
                if (attributesInfo == null)
                {
                    attributesInfo = new SchedulingAttributesInfo(Metadata.BusinessObjectServicingPeriod, value.Key, value.Value, servicingPeriod.DatabaseId ?? 0, BusinessObjectType.None, sortOrder)
                    {
                        Name = MetadataParser.GetProperty(Metadata.BusinessObjectServicingPeriod, value.Key)?.Name ?? string.Empty
                    };
                }
                else
                {
                    attributesInfo.Value = value.Value;
                    attributesInfo.OwnerId = servicingPeriod.DatabaseId ?? 0;
                }

                servicingPeriod.AddOrUpdateAttributeInfo(attributesInfo);
                sortOrder++;
            }
        }

        /// <summary>
        /// Moves the period to the work station on the same day and stores it: it goes last in the
        /// day's order on the new work station, and the entries left on the old one close up
        /// (their priorities stored). NoActionRequired where it is already on the work station;
        /// Failure where the store broke rules (the period keeps its work station).
        /// </summary>
        public SchedulingLockAndRefreshStatus AssignServicingPeriodToWorkStation(ServicingPeriod servicingPeriod, Guid workStationId, IList<IScheduledCalendarEntry> scheduledEntities)
        {
            if (servicingPeriod == null)
            {
                throw new ArgumentNullException(nameof(servicingPeriod));
            }

            Guid sourceWorkStationId = servicingPeriod.WorkStationsID;
            if (sourceWorkStationId == workStationId)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            List<IScheduledCalendarEntry> sameDay = (scheduledEntities ?? new List<IScheduledCalendarEntry>())
                .Where(entry => entry != null && entry.Id != servicingPeriod.Id && entry.ScheduledDate.Date == servicingPeriod.ScheduledDate.Date)
                .ToList();
            List<IScheduledCalendarEntry> targetDay = sameDay.Where(entry => entry.WorkStationsID == workStationId).OrderBy(entry => entry.ScheduledPriority).ToList();
            int previousPriority = servicingPeriod.ScheduledPriority;
            servicingPeriod.WorkStationsID = workStationId;
            servicingPeriod.ScheduledPriority = targetDay.Count == 0 ? 1 : targetDay.Max(entry => entry.ScheduledPriority) + 1;
            UpdateSchedulingAttributesInfo(servicingPeriod);
            if (Update(servicingPeriod).Any())
            {
                servicingPeriod.WorkStationsID = sourceWorkStationId;
                servicingPeriod.ScheduledPriority = previousPriority;
                UpdateSchedulingAttributesInfo(servicingPeriod);
                return SchedulingLockAndRefreshStatus.Failure;
            }

            StorePriorities(sameDay.Where(entry => entry.WorkStationsID == sourceWorkStationId).OrderBy(entry => entry.ScheduledPriority));
            return SchedulingLockAndRefreshStatus.Success;
        }
    }
}
