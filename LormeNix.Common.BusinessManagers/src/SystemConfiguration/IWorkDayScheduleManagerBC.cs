using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The work-day schedules' manager, as the admin screens (part 135) are handed it: the schedules,
    /// the top one, and a facility's days off under one.
    /// </summary>
    public interface IWorkDayScheduleManagerBC : IRootEntityManagerBC<WorkDaySchedule>
    {
        IEnumerable<WorkDaySchedule> GetAll();

        Guid GetTopWorkDayScheduleId();

        List<DateTime> GetDaysOff(Guid facilityId, Guid workDayScheduleId, int year);

        void InsertWorkDaySchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule workDaySchedule);

        void UpdateWorkDaySchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule workDaySchedule, int year);
    }
}
