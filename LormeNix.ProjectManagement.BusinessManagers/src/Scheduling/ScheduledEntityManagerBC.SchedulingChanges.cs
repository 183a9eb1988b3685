using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.Scheduling;
using LormeNix.Reporting.UI.SelectionAPI;
using ProjectManagementResource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The scheduling changes of the scheduling screens (part 183): an entity scheduled on a day
    /// and work station, scheduled entries moved to another day or taken off the calendar, a job
    /// split over several days, realigned or joined again, and the owner an attribute belongs to.
    /// </summary>
    public partial interface IScheduledEntityManagerBC
    {
        /// <summary>
        /// Schedules the entity on the work station's day at the insertion index among the day's
        /// entries; the owner's schedule trigger tracking points take the date.
        /// </summary>
        (SchedulingLockAndRefreshStatus, string) Schedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar, SchedulableEntity schedulableEntity,
            IList<IScheduledCalendarEntry> scheduledEntities, int? insertionIndex, DateTime date, Guid workStationId, Guid facilityId, IAuditor auditor,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog, bool updatePriorities);

        /// <summary>Moves the entries to the day, each on its own work station; the outcome of each by its id.</summary>
        IDictionary<Guid, (SchedulingLockAndRefreshStatus, string)> Reschedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar,
            IEnumerable<ScheduledEntity> entitiesToReschedule, int? insertionIndex, DateTime date, Guid facilityId, IAuditor auditor,
            IList<IScheduledCalendarEntry> scheduledEntities, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool isTripsShowing, Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog, bool updatePriorities);

        /// <summary>Takes the entry (with the other parts of its split) off the calendar, back among the unscheduled entities.</summary>
        SchedulingLockAndRefreshStatus Unschedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar, ScheduledEntity scheduledEntity,
            IList<ISchedulableCalendarEntry> unscheduledEntities, Guid facilityId, IAuditor auditor, IList<IScheduledCalendarEntry> scheduledEntities,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder);

        /// <summary>Splits the entry's units evenly over that many work days from its day.</summary>
        SchedulingLockAndRefreshStatus SplitJobByNumberOfDays(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities, Calendar calendar,
            int numberOfDays, Guid facilityId, Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities);

        /// <summary>Splits the entry into parts of at most that many units, one a work day from its day.</summary>
        SchedulingLockAndRefreshStatus SplitJobByMaxUnits(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities, Calendar calendar,
            decimal maxUnits, Guid facilityId, Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities);

        /// <summary>Puts the parts of the entry's split on consecutive work days after the first.</summary>
        SchedulingLockAndRefreshStatus RealignSplitJob(ScheduledEntity scheduledEntity, Calendar calendar, Guid facilityId);

        /// <summary>Joins the parts of the entry's split into its first part again.</summary>
        SchedulingLockAndRefreshStatus UnsplitJob(ScheduledEntity scheduledEntity, Calendar calendar);

        /// <summary>The database id of the entity (of the attribute's owner type) that the attribute belongs to.</summary>
        long GetEntityOwnerId(SchedulingAttributesInfo info, BusinessObjectType schedulingLevel);
    }

    public partial class ScheduledEntityManagerBC
    {
        /// <summary>
        /// Schedules the entity (its scheduling unit, by calendar unit) on the work station's day:
        /// a new entry with the unit's size is stored through the scheduled entity controller,
        /// which also dates the owner's tracking points of the calendar's schedule triggers.
        /// With <paramref name="updatePriorities"/> the entry goes at the insertion index among
        /// the day's entries of the work station in the list (at the end for none) and the day is
        /// renumbered and stored; without, it takes the priority after the day's last entry.
        /// The tracking points that depend on the dated ones move with them (through the date
        /// mover's review where one is given). The rules the store broke come back as the message
        /// with Failure.
        /// </summary>
        public (SchedulingLockAndRefreshStatus, string) Schedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar, SchedulableEntity schedulableEntity,
            IList<IScheduledCalendarEntry> scheduledEntities, int? insertionIndex, DateTime date, Guid workStationId, Guid facilityId, IAuditor auditor,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog, bool updatePriorities)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            if (schedulableEntity == null)
            {
                throw new ArgumentNullException(nameof(schedulableEntity));
            }

            var attributes = schedulableEntity.AttributesInfoList?.ToList() ?? new List<SchedulingAttributesInfo>();
            var scheduledEntity = new ScheduledEntity(Guid.NewGuid(), schedulableEntity.OwnerID, calendar.Id, attributes, schedulableEntity.OwnerDbId, schedulableEntity.OwnerType,
                schedulableEntity.FacilitiesID ?? facilityId)
            {
                CalendarUnitsID = schedulableEntity.Id,
                CalendarUnitsDbID = schedulableEntity.DatabaseId ?? 0,
                UnitSize = schedulableEntity.UnitSize,
                UnitSizeTotal = schedulableEntity.UnitSize,
                UnitSizeCalculationType = schedulableEntity.UnitSizeCalculationType,
                WorkStationsID = workStationId,
                ScheduledDate = date.Date
            };

            List<IScheduledCalendarEntry> dayEntries = GetDayEntries(scheduledEntities, scheduledEntity);
            SetDayPriority(scheduledEntity, dayEntries, insertionIndex, updatePriorities);

            Guid[] scheduleTriggerIds = GetTriggerIds(calendar, CalendarTriggerType.ScheduleTrigger);
            IList<BrokenRule> brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, ScheduledEntity>(
                ScheduledEntityBC.CustomFunction.ScheduleEntityForGivenDate, scheduledEntity, date.Date, scheduleTriggerIds, null, calendar.SchedulingLevel);
            if (brokenRules != null && brokenRules.Any())
            {
                return (SchedulingLockAndRefreshStatus.Failure, DescribeBrokenRules(brokenRules));
            }

            if (scheduledEntities != null && !scheduledEntities.Contains(scheduledEntity))
            {
                scheduledEntities.Add(scheduledEntity);
            }

            if (updatePriorities)
            {
                StoreDayPriorities(dayEntries.Where(entry => entry != scheduledEntity).ToList(), false);
            }

            MoveDependentTrackingPoints(scheduledEntity.OwnerType, scheduledEntity.OwnerDbId, scheduleTriggerIds, auditor, trackingPointMessenger, reportingSelectionApi,
                reportingContextBuilder, openDateMoverReviewDialog);
            return (SchedulingLockAndRefreshStatus.Success, string.Empty);
        }

        /// <summary>
        /// Moves the entries to the day, one after another from the insertion index, each on its
        /// own work station, and stores each with the owner's schedule trigger tracking points
        /// dated (for a part of a split job, the earliest day of its parts). An entry on a trip is
        /// refused while the trips are shown (it moves with its trip); otherwise it leaves its trip,
        /// which stays on its day. An entry not stored yet needs no action. The outcome of each
        /// entry comes back by its id; a refused or failed one keeps its day.
        /// </summary>
        public IDictionary<Guid, (SchedulingLockAndRefreshStatus, string)> Reschedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar,
            IEnumerable<ScheduledEntity> entitiesToReschedule, int? insertionIndex, DateTime date, Guid facilityId, IAuditor auditor,
            IList<IScheduledCalendarEntry> scheduledEntities, IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            bool isTripsShowing, Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog, bool updatePriorities)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            var results = new Dictionary<Guid, (SchedulingLockAndRefreshStatus, string)>();
            Guid[] scheduleTriggerIds = GetTriggerIds(calendar, CalendarTriggerType.ScheduleTrigger);
            int? index = insertionIndex;
            foreach (ScheduledEntity scheduledEntity in entitiesToReschedule?.Where(entity => entity != null).ToList() ?? new List<ScheduledEntity>())
            {
                if (!scheduledEntity.DatabaseId.HasValue)
                {
                    results[scheduledEntity.Id] = (SchedulingLockAndRefreshStatus.NoActionRequired, string.Empty);
                    continue;
                }

                if (scheduledEntity.TripsId.HasValue && isTripsShowing)
                {
                    results[scheduledEntity.Id] = (SchedulingLockAndRefreshStatus.Failure, ProjectManagementResource.ScheduledEntity_OnATripAndCannotBeRescheduled);
                    continue;
                }

                DateTime previousDate = scheduledEntity.ScheduledDate;
                int previousPriority = scheduledEntity.ScheduledPriority;
                long? previousTripsId = scheduledEntity.TripsId;
                byte? previousTripsOrder = scheduledEntity.TripsOrder;

                scheduledEntity.ScheduledDate = date.Date;
                scheduledEntity.TripsId = null;
                scheduledEntity.TripsOrder = null;
                List<IScheduledCalendarEntry> dayEntries = GetDayEntries(scheduledEntities, scheduledEntity);
                SetDayPriority(scheduledEntity, dayEntries, index, updatePriorities);

                DateTime ownerDate = GetSplitParts(scheduledEntity, scheduledEntities).Select(part => part.ScheduledDate.Date).Concat(new[] { date.Date }).Min();
                IList<BrokenRule> brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, ScheduledEntity>(
                    ScheduledEntityBC.CustomFunction.CompleteScheduledEntity, scheduledEntity, ownerDate, scheduleTriggerIds, null, calendar.SchedulingLevel);
                if (brokenRules != null && brokenRules.Any())
                {
                    scheduledEntity.ScheduledDate = previousDate;
                    scheduledEntity.ScheduledPriority = previousPriority;
                    scheduledEntity.TripsId = previousTripsId;
                    scheduledEntity.TripsOrder = previousTripsOrder;
                    results[scheduledEntity.Id] = (SchedulingLockAndRefreshStatus.Failure, DescribeBrokenRules(brokenRules));
                    continue;
                }

                if (updatePriorities)
                {
                    StoreDayPriorities(dayEntries.Where(entry => entry != scheduledEntity).ToList(), false);
                }

                MoveDependentTrackingPoints(scheduledEntity.OwnerType, scheduledEntity.OwnerDbId, scheduleTriggerIds, auditor, trackingPointMessenger, reportingSelectionApi,
                    reportingContextBuilder, openDateMoverReviewDialog);
                results[scheduledEntity.Id] = (SchedulingLockAndRefreshStatus.Success, string.Empty);
                index = index.HasValue ? index + 1 : null;
            }

            return results;
        }

        /// <summary>
        /// Takes the entry off the calendar: the scheduled entity controller deletes the owner's
        /// entries of the calendar (all the parts of a split job) and clears the dates of its
        /// schedule trigger tracking points. The entries go from the list, the days they leave on
        /// their work stations close up (priorities stored), and the owner's scheduling unit goes
        /// among the unscheduled entities with the parts' units. An entry on a trip stays (the trip
        /// holds it); one not stored needs no action.
        /// </summary>
        public SchedulingLockAndRefreshStatus Unschedule(TrackingPointMessenger trackingPointMessenger, Calendar calendar, ScheduledEntity scheduledEntity,
            IList<ISchedulableCalendarEntry> unscheduledEntities, Guid facilityId, IAuditor auditor, IList<IScheduledCalendarEntry> scheduledEntities,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (!scheduledEntity.DatabaseId.HasValue)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            if (scheduledEntity.TripsId.HasValue)
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            List<ScheduledEntity> parts = GetSplitParts(scheduledEntity, scheduledEntities).ToList();
            parts.Insert(0, scheduledEntity);

            Guid[] scheduleTriggerIds = GetTriggerIds(calendar, CalendarTriggerType.ScheduleTrigger);
            IList<BrokenRule> brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, ScheduledEntity>(
                ScheduledEntityBC.CustomFunction.UnScheduleAScheduledEntity, scheduledEntity, scheduleTriggerIds, null, calendar.SchedulingLevel);
            if (brokenRules != null && brokenRules.Any())
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            if (scheduledEntities != null)
            {
                foreach (ScheduledEntity part in parts)
                {
                    scheduledEntities.Remove(part);
                }

                foreach (var day in parts.Select(part => new { part.WorkStationsID, Date = part.ScheduledDate.Date }).Distinct())
                {
                    StoreDayPriorities(scheduledEntities
                        .Where(entry => entry.WorkStationsID == day.WorkStationsID && entry.ScheduledDate.Date == day.Date)
                        .OrderBy(entry => entry.ScheduledPriority).ToList(), true);
                }
            }

            if (unscheduledEntities != null && !unscheduledEntities.OfType<SchedulableEntity>().Any(entity => entity.Id == scheduledEntity.CalendarUnitsID))
            {
                var schedulableEntity = new SchedulableEntity(scheduledEntity.CalendarUnitsID, calendar.Id, scheduledEntity.OwnerID, scheduledEntity.AttributesInfoList.ToList(),
                    scheduledEntity.FacilitiesID ?? facilityId, scheduledEntity.CalendarUnitsDbID, scheduledEntity.OwnerDbId, scheduledEntity.OwnerType, scheduledEntity.UnitSizeCalculationType)
                {
                    UnitSize = parts.Sum(part => part.UnitSize)
                };
                unscheduledEntities.Add(schedulableEntity);
            }

            MoveDependentTrackingPoints(scheduledEntity.OwnerType, scheduledEntity.OwnerDbId, scheduleTriggerIds, auditor, trackingPointMessenger, reportingSelectionApi,
                reportingContextBuilder, null);
            return SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>
        /// Splits the entry's units evenly (to hundredths, the last part taking what is left) over
        /// that many work days from its day: the entry keeps the first part and becomes the split's
        /// anchor; each other part is a new entry on the same work station, last in its day.
        /// </summary>
        public SchedulingLockAndRefreshStatus SplitJobByNumberOfDays(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities, Calendar calendar,
            int numberOfDays, Guid facilityId, Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities)
        {
            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (numberOfDays < 2)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            decimal share = Math.Round(scheduledEntity.UnitSize / numberOfDays, 2, MidpointRounding.AwayFromZero);
            var sizes = new List<decimal>();
            for (int day = 0; day < numberOfDays - 1; day++)
            {
                sizes.Add(share);
            }

            sizes.Add(scheduledEntity.UnitSize - share * (numberOfDays - 1));
            return Split(scheduledEntity, scheduledEntities, calendar, sizes, facilityId, workStationCapacities);
        }

        /// <summary>
        /// Splits the entry into parts of the maximum units each (the last taking what is left),
        /// one a work day from its day, as <see cref="SplitJobByNumberOfDays"/> places them; no
        /// action where the entry is not larger than the maximum.
        /// </summary>
        public SchedulingLockAndRefreshStatus SplitJobByMaxUnits(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities, Calendar calendar,
            decimal maxUnits, Guid facilityId, Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities)
        {
            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (maxUnits <= 0 || scheduledEntity.UnitSize <= maxUnits)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            var sizes = new List<decimal>();
            decimal left = scheduledEntity.UnitSize;
            while (left > maxUnits)
            {
                sizes.Add(maxUnits);
                left -= maxUnits;
            }

            sizes.Add(left);
            return Split(scheduledEntity, scheduledEntities, calendar, sizes, facilityId, workStationCapacities);
        }

        /// <summary>
        /// Puts the parts of the entry's split (its calendar unit's entries, read from the store)
        /// on consecutive work days after the earliest part, in their order, and stores the ones
        /// that moved. Partial where some could not be stored.
        /// </summary>
        public SchedulingLockAndRefreshStatus RealignSplitJob(ScheduledEntity scheduledEntity, Calendar calendar, Guid facilityId)
        {
            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            List<ScheduledEntity> parts = GetScheduledEntitiesByCalendarUnitsId(calendar.Id, new List<long> { scheduledEntity.CalendarUnitsDbID })
                .Where(part => part.OwnerDbId == scheduledEntity.OwnerDbId)
                .OrderBy(part => part.ScheduledDate).ThenBy(part => part.IsAnchorSplit ? 0 : 1).ToList();
            if (parts.Count < 2)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            Guid? workDayScheduleId = GetWorkDayScheduleId(calendar, facilityId);
            DateTime day = parts[0].ScheduledDate.Date;
            bool anyMoved = false;
            bool anyFailed = false;
            foreach (ScheduledEntity part in parts.Skip(1))
            {
                day = NextWorkDay(day, facilityId, workDayScheduleId);
                if (part.ScheduledDate.Date == day)
                {
                    continue;
                }

                DateTime previousDate = part.ScheduledDate;
                part.ScheduledDate = day;
                if (Update(part).Any())
                {
                    part.ScheduledDate = previousDate;
                    anyFailed = true;
                }
                else
                {
                    anyMoved = true;
                }
            }

            if (!anyMoved && !anyFailed)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            return anyFailed ? (anyMoved ? SchedulingLockAndRefreshStatus.Partial : SchedulingLockAndRefreshStatus.Failure) : SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>
        /// Joins the parts of the entry's split (its calendar unit's entries, read from the store)
        /// into the anchor part (the earliest where none is marked): it takes all their units and
        /// is no longer split; the other parts are deleted.
        /// </summary>
        public SchedulingLockAndRefreshStatus UnsplitJob(ScheduledEntity scheduledEntity, Calendar calendar)
        {
            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            List<ScheduledEntity> parts = GetScheduledEntitiesByCalendarUnitsId(calendar.Id, new List<long> { scheduledEntity.CalendarUnitsDbID })
                .Where(part => part.OwnerDbId == scheduledEntity.OwnerDbId)
                .OrderBy(part => part.IsAnchorSplit ? 0 : 1).ThenBy(part => part.ScheduledDate).ToList();
            if (parts.Count < 2)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            ScheduledEntity anchor = parts[0];
            List<ScheduledEntity> leftovers = parts.Skip(1).ToList();
            var scheduledEntityDAC = (ScheduledEntityDAC)DAC;
            if (!scheduledEntityDAC.DeleteLeftoverUnsplitScheduledEntities(leftovers))
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            decimal total = parts.Sum(part => part.UnitSize);
            anchor.IsAnchorSplit = false;
            anchor.IsSplit = false;
            anchor.UnitSize = total;
            anchor.UnitSizeTotal = total;
            return Update(anchor).Any() ? SchedulingLockAndRefreshStatus.Partial : SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>
        /// The database id of the entity of the attribute's owner type that the attribute belongs
        /// to: the scheduled entries' data layer reads every attribute with its entry's owner (the
        /// owner's own database id, of the calendar's scheduling level or the owner type the entry
        /// names for it), so the attribute's owner id is that entity's.
        /// </summary>
        public long GetEntityOwnerId(SchedulingAttributesInfo info, BusinessObjectType schedulingLevel)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            return info.OwnerId;
        }

        /// <summary>
        /// Stores the parts: the entry keeps the first size, is marked the split's anchor and is
        /// updated; each other size becomes a new entry on the next work day (skipping days whose
        /// set capacity for the work station is none), last in its day. Partial where some part
        /// could not be stored, Failure where the entry itself could not.
        /// </summary>
        private SchedulingLockAndRefreshStatus Split(ScheduledEntity scheduledEntity, IList<IScheduledCalendarEntry> scheduledEntities, Calendar calendar,
            IList<decimal> sizes, Guid facilityId, Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            if (!scheduledEntity.DatabaseId.HasValue || scheduledEntity.TripsId.HasValue)
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            decimal previousSize = scheduledEntity.UnitSize;
            decimal total = scheduledEntity.UnitSize;
            scheduledEntity.UnitSize = sizes[0];
            scheduledEntity.UnitSizeTotal = total;
            scheduledEntity.IsAnchorSplit = true;
            if (Update(scheduledEntity).Any())
            {
                scheduledEntity.UnitSize = previousSize;
                scheduledEntity.IsAnchorSplit = false;
                return SchedulingLockAndRefreshStatus.Failure;
            }

            scheduledEntity.IsSplit = true;
            Guid? workDayScheduleId = GetWorkDayScheduleId(calendar, facilityId);
            DateTime day = scheduledEntity.ScheduledDate.Date;
            bool anyFailed = false;
            foreach (decimal size in sizes.Skip(1))
            {
                do
                {
                    day = NextWorkDay(day, facilityId, workDayScheduleId);
                }
                while (HasNoCapacity(workStationCapacities, scheduledEntity.WorkStationsID, day));

                ScheduledEntity part = ScheduledEntityBC.CreateSplitScheduledEntity(scheduledEntity, day, size);
                part.UnitSizeTotal = total;
                List<IScheduledCalendarEntry> dayEntries = GetDayEntries(scheduledEntities, part);
                SetDayPriority(part, dayEntries, null, false);
                if (Insert(part).Any())
                {
                    anyFailed = true;
                    continue;
                }

                scheduledEntities?.Add(part);
            }

            return anyFailed ? SchedulingLockAndRefreshStatus.Partial : SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>True where the capacities give the work station a set capacity of none on the day.</summary>
        private static bool HasNoCapacity(Dictionary<DateTime, List<WorkStationCapacity>> workStationCapacities, Guid workStationId, DateTime day)
        {
            if (workStationCapacities == null || !workStationCapacities.TryGetValue(day.Date, out List<WorkStationCapacity> capacities) || capacities == null)
            {
                return false;
            }

            WorkStationCapacity capacity = capacities.FirstOrDefault(c => c.WorkStationId == workStationId);
            return capacity != null && capacity.SetCapacity <= 0;
        }

        /// <summary>The work day after the day, under the facility's work day schedule of the calendar (any day where it has none).</summary>
        private static DateTime NextWorkDay(DateTime day, Guid facilityId, Guid? workDayScheduleId)
        {
            return workDayScheduleId.HasValue
                ? DateResolutionUtilities.Instance.GetNextWorkDay(day.Date, 1, facilityId, workDayScheduleId.Value)
                : day.Date.AddDays(1);
        }

        private static Guid? GetWorkDayScheduleId(Calendar calendar, Guid facilityId)
        {
            Guid? workDayScheduleId = calendar.FacilityCalendarsCollection?.FirstOrDefault(facilityCalendar => facilityCalendar.FacilitiesId == facilityId)?.WorkDayScheduleId;
            return workDayScheduleId == Guid.Empty ? null : workDayScheduleId;
        }

        /// <summary>The tracking point definitions of the calendar's triggers of the kind.</summary>
        private static Guid[] GetTriggerIds(Calendar calendar, CalendarTriggerType triggerType)
        {
            return calendar.TriggerCollection?.Where(trigger => trigger.TriggerType == triggerType).Select(trigger => trigger.ConfigureTrackingPointId).Distinct().ToArray()
                ?? new Guid[0];
        }

        /// <summary>The other parts of the entry's split job in the list: the entries of its owner and calendar unit.</summary>
        private static IEnumerable<ScheduledEntity> GetSplitParts(ScheduledEntity scheduledEntity, IEnumerable<IScheduledCalendarEntry> scheduledEntities)
        {
            return (scheduledEntities ?? Enumerable.Empty<IScheduledCalendarEntry>()).OfType<ScheduledEntity>()
                .Where(entry => entry.Id != scheduledEntity.Id && entry.OwnerDbId == scheduledEntity.OwnerDbId && entry.OwnerType == scheduledEntity.OwnerType
                    && entry.CalendarUnitsDbID == scheduledEntity.CalendarUnitsDbID)
                .ToList();
        }

        /// <summary>The other entries of the list on the entry's day and work station, in their order.</summary>
        private static List<IScheduledCalendarEntry> GetDayEntries(IEnumerable<IScheduledCalendarEntry> scheduledEntities, ScheduledEntity scheduledEntity)
        {
            return (scheduledEntities ?? Enumerable.Empty<IScheduledCalendarEntry>())
                .Where(entry => entry != null && entry.Id != scheduledEntity.Id && entry.WorkStationsID == scheduledEntity.WorkStationsID
                    && entry.ScheduledDate.Date == scheduledEntity.ScheduledDate.Date)
                .OrderBy(entry => entry.ScheduledPriority).ToList();
        }

        /// <summary>
        /// Gives the entry its place among the day's entries: with <paramref name="renumber"/> it
        /// is inserted at the index (at the end for none or one past the end) and the day is
        /// numbered from 1 (the list then holds the entry); without, it takes the priority after
        /// the day's last entry.
        /// </summary>
        private static void SetDayPriority(ScheduledEntity scheduledEntity, List<IScheduledCalendarEntry> dayEntries, int? insertionIndex, bool renumber)
        {
            if (!renumber)
            {
                scheduledEntity.ScheduledPriority = dayEntries.Count == 0 ? 1 : dayEntries.Max(entry => entry.ScheduledPriority) + 1;
                return;
            }

            int index = insertionIndex.HasValue ? Math.Max(0, Math.Min(insertionIndex.Value, dayEntries.Count)) : dayEntries.Count;
            dayEntries.Insert(index, scheduledEntity);
            for (int priority = 0; priority < dayEntries.Count; priority++)
            {
                dayEntries[priority].ScheduledPriority = priority + 1;
            }
        }

        /// <summary>
        /// Stores the priorities of the day's other entries (numbered already, or numbered from 1
        /// here where <paramref name="renumber"/>): the scheduled entities' here, the servicing
        /// periods' through their manager.
        /// </summary>
        private void StoreDayPriorities(IList<IScheduledCalendarEntry> entriesInOrder, bool renumber)
        {
            if (renumber)
            {
                for (int priority = 0; priority < entriesInOrder.Count; priority++)
                {
                    entriesInOrder[priority].ScheduledPriority = priority + 1;
                }
            }

            UpdatePriorities(entriesInOrder.OfType<ScheduledEntity>().Where(entry => entry.DatabaseId.HasValue));
            List<ServicingPeriod> servicingPeriods = entriesInOrder.OfType<ServicingPeriod>().Where(period => period.DatabaseId.HasValue).ToList();
            if (servicingPeriods.Count > 0)
            {
                ManagerBCMapper.Instance.GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>().UpdatePriorities(servicingPeriods);
            }
        }

        /// <summary>
        /// After the owner's trigger tracking points were dated (or cleared) in the store, reads
        /// the owner's tracking points again and moves the ones that depend on the triggered ones:
        /// through the date mover's review where one is given (the user sees and may refuse the
        /// moves; the ones it gives back are stored, with their history), else by the dependency
        /// rules directly.
        /// </summary>
        private void MoveDependentTrackingPoints(BusinessObjectType ownerType, long ownerDbId, Guid[] triggerIds, IAuditor auditor, TrackingPointMessenger trackingPointMessenger,
            IReportingSelectionApi reportingSelectionApi, ReportingContextBuilder reportingContextBuilder,
            Func<ITrackableEntity, TrackingPoint, AuditManager, IList<TrackingPoint>> openDateMoverReviewDialog)
        {
            if (triggerIds.Length == 0)
            {
                return;
            }

            ITrackableEntity owner = GetTrackableEntity(ownerType, ownerDbId);
            if (owner == null)
            {
                return;
            }

            TrackingPointManagerBC trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            trackingPointManagerBC.RefreshTrackingPoints(owner);
            List<TrackingPoint> triggered = owner.TrackingPoints.Where(trackingPoint => triggerIds.Contains(trackingPoint.TrackingPointDefinitionId) && trackingPoint.TrackingPointDate.HasValue).ToList();
            if (triggered.Count == 0)
            {
                return;
            }

            if (openDateMoverReviewDialog == null)
            {
                trackingPointManagerBC.SetDependentTrackingPoints(owner, trackingPointMessenger, reportingSelectionApi, reportingContextBuilder);
                return;
            }

            var auditManager = new AuditManager((auditor as Auditor)?.Provider) { BusinessEntity = owner };
            var affected = new List<TrackingPoint>();
            foreach (TrackingPoint trackingPoint in triggered)
            {
                foreach (TrackingPoint moved in openDateMoverReviewDialog(owner, trackingPoint, auditManager) ?? new List<TrackingPoint>())
                {
                    if (!affected.Contains(moved))
                    {
                        affected.Add(moved);
                    }
                }
            }

            if (affected.Count > 0 && trackingPointManagerBC.SaveTrackingPoints(affected))
            {
                trackingPointManagerBC.CreateAuditHistory(affected);
            }
        }

        private static string DescribeBrokenRules(IEnumerable<BrokenRule> brokenRules)
        {
            return string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage));
        }
    }
}
