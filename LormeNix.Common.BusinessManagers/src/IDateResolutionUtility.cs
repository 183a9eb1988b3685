using System;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// The work day look-ups of <see cref="DateResolutionUtilities"/>, as the projects shell (part 182)
    /// registers them and the bulk scheduling (part 183) is handed them.
    /// </summary>
    public interface IDateResolutionUtility
    {
        bool IsWorkDay(DateTime date, Guid? facilityId, Guid? workDayScheduleId);

        int CalculateWorkOffDaysInPeriod(DateTime? startDate, DateTime? endDate, Guid? facilityId, Guid? workDayScheduleId);

        DateTime GetNextWorkDay(DateTime date, int numberOfWorkDays, Guid? facilityId, Guid workDayScheduleId);

        DateTime GetNextWorkDay(DateTime date, Guid? facilityId, Guid workDayScheduleId);
    }

    public sealed partial class DateResolutionUtilities
    {
        /// <summary>
        /// The first work day after the date (the bulk scheduling moves a date that is not a work
        /// day on to it).
        /// </summary>
        public DateTime GetNextWorkDay(DateTime date, Guid? facilityId, Guid workDayScheduleId)
        {
            return GetNextWorkDay(date, 1, facilityId, workDayScheduleId);
        }
    }
}
