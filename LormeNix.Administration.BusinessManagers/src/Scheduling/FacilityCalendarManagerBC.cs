using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessLogic.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// The manager controller of facility calendars: a calendar's use in one facility, and the
    /// work stations' automatic assignment conditions.
    /// </summary>
    public class FacilityCalendarManagerBC : RootEntityManagerBC<FacilityCalendar, FacilityCalendarManagerBC>, IFacilityCalendarManagerBC
    {
        protected override bool Realize(FacilityCalendar entity)
        {
            return true;
        }

        /// <summary>
        /// The calendar's facility calendar of that facility; null where the calendar has none there.
        /// </summary>
        public FacilityCalendar GetFacilityCalendarFromCalendar(Calendar calendar, Guid facilityId)
        {
            return calendar.FacilityCalendarsCollection.FirstOrDefault(facilityCalendar => facilityCalendar.FacilitiesId == facilityId);
        }

        /// <summary>
        /// Writes the facility calendar's automatic work station assignment conditions (part 137's
        /// business controller, then the database).
        /// </summary>
        public ResultInfo SaveWorkStationAutoAssignmentConditions(FacilityCalendar facilityCalendar)
        {
            return new ResultInfo(TransactionManager.DefaultInstance.ExecuteCustomFunction<List<BrokenRule>, FacilityCalendar>(
                FacilityCalendarBC.CustomFunction.SaveWorkStationAutoAssignmentConditions, facilityCalendar));
        }
    }
}
