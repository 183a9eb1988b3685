using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of work-day schedules: a schedule's id by its name, the top
    /// (default) schedule's id and a facility's days off in a year.
    /// </summary>
    public partial class WorkDayScheduleManagerBC : RootEntityManagerBC<WorkDaySchedule, WorkDayScheduleManagerBC>
    {
        private WorkDayScheduleDAC WorkDayScheduleDAC => (WorkDayScheduleDAC)DAC;

        protected override bool Realize(WorkDaySchedule entity)
        {
            return true;
        }

        /// <summary>
        /// The id of the schedule of that name, or null when there is none.
        /// </summary>
        public Guid? GetWorkDayScheduleIdByName(string name)
        {
            return WorkDayScheduleDAC.GetIdByName(name);
        }

        /// <summary>
        /// The id of the top schedule, the one used when none is named.
        /// </summary>
        public Guid GetTopWorkDayScheduleId()
        {
            return WorkDayScheduleDAC.GetTopId();
        }

        /// <summary>
        /// The days off of one facility under one schedule in one calendar year.
        /// </summary>
        public List<DateTime> GetDaysOff(Guid facilityId, Guid workDayScheduleId, int year)
        {
            return WorkDayScheduleDAC.GetFacilityDaysOff(facilityId, workDayScheduleId, year);
        }
    }
}
