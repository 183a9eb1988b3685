using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.DataAccess.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The servicing periods' contract, as the projects shell (part 182) registers it and the
    /// scheduling screens (part 183) are handed it.
    /// </summary>
    public interface IServicingPeriodManagerBC
    {
        /// <summary>The facility's servicing periods on the calendar between the dates.</summary>
        IList<ServicingPeriod> GetServicingPeriodsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Schedules the period on the work station's day at the insertion index among the day's
        /// entries (at the end for none); with <paramref name="updatePriorities"/> the day's
        /// entries are renumbered in that order and stored.
        /// </summary>
        (SchedulingLockAndRefreshStatus, string) Schedule(ServicingPeriod servicingPeriod, DateTime date, Guid workStationId, int? insertionIndex, Calendar calendar, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities, bool updatePriorities);

        /// <summary>Moves the periods to the day, each on its own work station, as <see cref="Schedule"/> places one.</summary>
        (SchedulingLockAndRefreshStatus, string) Reschedule(IEnumerable<ServicingPeriod> servicingPeriodsToReschedule, DateTime date, int? insertionIndex, Calendar calendar, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities, bool updatePriorities);

        /// <summary>
        /// Takes the period off the calendar: no date, no priority, back among the unscheduled
        /// entries; the entries left on its day close up.
        /// </summary>
        SchedulingLockAndRefreshStatus Unschedule(ServicingPeriod servicingPeriod, Calendar calendar, Guid facilityId, IList<IScheduledCalendarEntry> scheduledEntities,
            IList<ISchedulableCalendarEntry> unscheduledEntities);
    }

    /// <summary>
    /// The manager controller of work stations' servicing periods.
    /// </summary>
    public partial class ServicingPeriodManagerBC : RootEntityManagerBC<ServicingPeriod, ServicingPeriodManagerBC>, IServicingPeriodManagerBC
    {
        protected override bool Realize(ServicingPeriod entity)
        {
            return true;
        }

        /// <summary>The facility's servicing periods on the calendar between the dates (none where there are none).</summary>
        public IList<ServicingPeriod> GetServicingPeriodsForTimePeriod(Guid facilityId, Guid calendarId, DateTime startDate, DateTime endDate)
        {
            return ((ServicingPeriodDAC)DAC).GetServicingPeriodsForTimePeriod(facilityId, calendarId, startDate, endDate);
        }

        /// <summary>
        /// Schedules the period on the work station's day at the insertion index among the day's
        /// entries of the list (at the end for none or an index past the end) and stores it. With
        /// <paramref name="updatePriorities"/> the day's entries are renumbered in that order and
        /// their priorities stored; without (the bulk scheduling dialog, which adds entries one
        /// after another) the period takes the priority after the day's last entry. Gives the
        /// rules the save broke as the message, with Failure.
        /// </summary>
        public (SchedulingLockAndRefreshStatus, string) Schedule(ServicingPeriod servicingPeriod, DateTime date, Guid workStationId, int? insertionIndex, Calendar calendar, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities, bool updatePriorities)
        {
            if (servicingPeriod == null)
            {
                throw new ArgumentNullException(nameof(servicingPeriod));
            }

            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            servicingPeriod.WorkStationsID = workStationId;
            servicingPeriod.ScheduledDate = date.Date;
            return PlaceOnDay(servicingPeriod, insertionIndex, scheduledEntities, updatePriorities);
        }

        /// <summary>
        /// Moves the periods to the day, each on its own work station, one after another from the
        /// insertion index, as <see cref="Schedule"/> places one. Stops at the first that fails.
        /// </summary>
        public (SchedulingLockAndRefreshStatus, string) Reschedule(IEnumerable<ServicingPeriod> servicingPeriodsToReschedule, DateTime date, int? insertionIndex, Calendar calendar, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities, bool updatePriorities)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            List<ServicingPeriod> servicingPeriods = servicingPeriodsToReschedule?.Where(period => period != null).ToList() ?? new List<ServicingPeriod>();
            if (servicingPeriods.Count == 0)
            {
                return (SchedulingLockAndRefreshStatus.NoActionRequired, string.Empty);
            }

            int? index = insertionIndex;
            foreach (ServicingPeriod servicingPeriod in servicingPeriods)
            {
                servicingPeriod.ScheduledDate = date.Date;
                (SchedulingLockAndRefreshStatus, string) result = PlaceOnDay(servicingPeriod, index, scheduledEntities, updatePriorities);
                if (result.Item1 != SchedulingLockAndRefreshStatus.Success)
                {
                    return result;
                }

                index = index.HasValue ? index + 1 : null;
            }

            return (SchedulingLockAndRefreshStatus.Success, string.Empty);
        }

        /// <summary>
        /// Takes the period off the calendar (no date, no priority), stores it and puts it among
        /// the unscheduled entries; the entries left on its day of the work station are renumbered
        /// and their priorities stored.
        /// </summary>
        public SchedulingLockAndRefreshStatus Unschedule(ServicingPeriod servicingPeriod, Calendar calendar, Guid facilityId, IList<IScheduledCalendarEntry> scheduledEntities,
            IList<ISchedulableCalendarEntry> unscheduledEntities)
        {
            if (servicingPeriod == null)
            {
                throw new ArgumentNullException(nameof(servicingPeriod));
            }

            if (!servicingPeriod.IsScheduled)
            {
                return SchedulingLockAndRefreshStatus.NoActionRequired;
            }

            DateTime day = servicingPeriod.ScheduledDate.Date;
            servicingPeriod.ActualScheduledDate = null;
            servicingPeriod.ScheduledPriority = 0;
            if (Update(servicingPeriod).Any())
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            if (scheduledEntities != null)
            {
                scheduledEntities.Remove(servicingPeriod);
                List<IScheduledCalendarEntry> dayEntries = scheduledEntities
                    .Where(entry => entry.WorkStationsID == servicingPeriod.WorkStationsID && entry.ScheduledDate.Date == day)
                    .OrderBy(entry => entry.ScheduledPriority).ToList();
                StorePriorities(dayEntries);
            }

            if (unscheduledEntities != null && !unscheduledEntities.Contains(servicingPeriod))
            {
                unscheduledEntities.Add(servicingPeriod);
            }

            return SchedulingLockAndRefreshStatus.Success;
        }

        /// <summary>
        /// Puts the period (its date and work station set) among the day's entries of its work
        /// station in the list and stores it and, with <paramref name="updatePriorities"/>, the
        /// day's new priorities.
        /// </summary>
        private (SchedulingLockAndRefreshStatus, string) PlaceOnDay(ServicingPeriod servicingPeriod, int? insertionIndex, IList<IScheduledCalendarEntry> scheduledEntities, bool updatePriorities)
        {
            List<IScheduledCalendarEntry> dayEntries = (scheduledEntities ?? new List<IScheduledCalendarEntry>())
                .Where(entry => entry.Id != servicingPeriod.Id && entry.WorkStationsID == servicingPeriod.WorkStationsID && entry.ScheduledDate.Date == servicingPeriod.ScheduledDate.Date)
                .OrderBy(entry => entry.ScheduledPriority).ToList();
            if (updatePriorities)
            {
                int index = insertionIndex.HasValue ? Math.Max(0, Math.Min(insertionIndex.Value, dayEntries.Count)) : dayEntries.Count;
                dayEntries.Insert(index, servicingPeriod);
                for (int priority = 0; priority < dayEntries.Count; priority++)
                {
                    dayEntries[priority].ScheduledPriority = priority + 1;
                }
            }
            else
            {
                servicingPeriod.ScheduledPriority = dayEntries.Count == 0 ? 1 : dayEntries.Max(entry => entry.ScheduledPriority) + 1;
            }

            List<BrokenRule> brokenRules = Update(servicingPeriod);
            if (brokenRules.Any())
            {
                return (SchedulingLockAndRefreshStatus.Failure, string.Join(Environment.NewLine, brokenRules.Select(rule => rule.ErrorMessage)));
            }

            if (scheduledEntities != null && !scheduledEntities.Contains(servicingPeriod))
            {
                scheduledEntities.Add(servicingPeriod);
            }

            if (updatePriorities)
            {
                StorePriorities(dayEntries.Where(entry => entry != servicingPeriod));
            }

            return (SchedulingLockAndRefreshStatus.Success, string.Empty);
        }

        /// <summary>
        /// Numbers the entries from 1 in their order and stores the priorities: the servicing
        /// periods' here, the scheduled entities' through their manager.
        /// </summary>
        private void StorePriorities(IEnumerable<IScheduledCalendarEntry> entriesInOrder)
        {
            List<IScheduledCalendarEntry> entries = entriesInOrder.ToList();
            for (int priority = 0; priority < entries.Count; priority++)
            {
                entries[priority].ScheduledPriority = priority + 1;
            }

            UpdatePriorities(entries.OfType<ServicingPeriod>());

            List<ScheduledEntity> scheduledEntities = entries.OfType<ScheduledEntity>().ToList();
            if (scheduledEntities.Count > 0)
            {
                ManagerBCMapper.Instance.GetManagerBC<ScheduledEntityManagerBC, ScheduledEntity>().UpdatePriorities(scheduledEntities);
            }
        }

        /// <summary>Stores the periods' scheduled priorities (a day's order on a work station).</summary>
        public void UpdatePriorities(IEnumerable<ServicingPeriod> servicingPeriods)
        {
            List<ServicingPeriod> periods = servicingPeriods?.ToList() ?? new List<ServicingPeriod>();
            if (periods.Count > 0)
            {
                ((ServicingPeriodDAC)DAC).UpdatePriorities(periods);
            }
        }
    }
}
