using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Work-day arithmetic on a facility's work-day schedule: the days off in a period and the
    /// date a number of work days away. The days off of each facility, schedule and year are read
    /// once from the work-day schedule manager. Without a facility or a schedule no day is off.
    /// </summary>
    public sealed partial class DateResolutionUtilities : IDateResolutionUtility
    {
        private readonly ConcurrentDictionary<Tuple<Guid, Guid, int>, HashSet<DateTime>> _daysOff = new ConcurrentDictionary<Tuple<Guid, Guid, int>, HashSet<DateTime>>();

        private DateResolutionUtilities()
        {
        }

        public static DateResolutionUtilities Instance { get; } = new DateResolutionUtilities();

        /// <summary>
        /// False when the date is a day off of the facility under the schedule.
        /// </summary>
        public bool IsWorkDay(DateTime date, Guid? facilityId, Guid? workDayScheduleId)
        {
            if (!facilityId.HasValue || !workDayScheduleId.HasValue)
                return true;

            var key = Tuple.Create(facilityId.Value, workDayScheduleId.Value, date.Year);
            var daysOff = _daysOff.GetOrAdd(key, k => new HashSet<DateTime>(
                ManagerBCMapper.Instance.GetManagerBC<WorkDayScheduleManagerBC, WorkDaySchedule>().GetDaysOff(k.Item1, k.Item2, k.Item3).Select(d => d.Date)));
            return !daysOff.Contains(date.Date);
        }

        /// <summary>
        /// The days off from the start date up to, not including, the end date; negative when the
        /// end is before the start. Missing dates give 0.
        /// </summary>
        public int CalculateWorkOffDaysInPeriod(DateTime? startDate, DateTime? endDate, Guid? facilityId, Guid? workDayScheduleId)
        {
            if (!startDate.HasValue || !endDate.HasValue)
                return 0;

            int sign = endDate.Value.Date < startDate.Value.Date ? -1 : 1;
            var from = sign > 0 ? startDate.Value.Date : endDate.Value.Date;
            var to = sign > 0 ? endDate.Value.Date : startDate.Value.Date;
            int count = 0;
            for (var day = from; day < to; day = day.AddDays(1))
            {
                if (!IsWorkDay(day, facilityId, workDayScheduleId))
                    count++;
            }
            return sign * count;
        }

        /// <summary>
        /// The work day that many work days after the date (before it for a negative number). With
        /// none, the date itself when it is a work day, else the next work day.
        /// </summary>
        public DateTime GetNextWorkDay(DateTime date, int numberOfWorkDays, Guid? facilityId, Guid workDayScheduleId)
        {
            int step = numberOfWorkDays < 0 ? -1 : 1;
            int remaining = Math.Abs(numberOfWorkDays);
            var day = date;
            if (remaining == 0)
            {
                while (!IsWorkDay(day, facilityId, workDayScheduleId))
                    day = day.AddDays(1);
                return day;
            }
            while (remaining > 0)
            {
                day = day.AddDays(step);
                if (IsWorkDay(day, facilityId, workDayScheduleId))
                    remaining--;
            }
            return day;
        }
    }
}
