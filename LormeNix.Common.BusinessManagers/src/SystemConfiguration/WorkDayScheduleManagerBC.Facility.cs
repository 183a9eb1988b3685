using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    public partial class WorkDayScheduleManagerBC : IWorkDayScheduleManagerBC
    {
        /// <summary>
        /// Every schedule, read from the database (its id and name).
        /// </summary>
        public IEnumerable<WorkDaySchedule> GetAll()
        {
            return WorkDayScheduleDAC.GetAll();
        }

        /// <summary>
        /// Writes a new schedule with the facility's days off.
        /// </summary>
        public void InsertWorkDaySchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule workDaySchedule)
        {
            WorkDayScheduleDAC.InsertWorkSchedule(daysOff, facilityId, workDaySchedule);
        }

        /// <summary>
        /// Writes the facility's days off of one year under the schedule.
        /// </summary>
        public void UpdateWorkDaySchedule(IEnumerable<DateTime> daysOff, Guid facilityId, WorkDaySchedule workDaySchedule, int year)
        {
            WorkDayScheduleDAC.UpdateWorkSchedule(daysOff, facilityId, workDaySchedule, year);
        }
    }
}
