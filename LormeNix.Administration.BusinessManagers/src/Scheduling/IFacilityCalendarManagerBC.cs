using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// The facility calendars' manager, as the admin and scheduling screens (parts 135, 182, 183) are
    /// handed it.
    /// </summary>
    public interface IFacilityCalendarManagerBC : IRootEntityManagerBC<FacilityCalendar>
    {
        List<BrokenRule> Update(FacilityCalendar facilityCalendar);

        FacilityCalendar GetFacilityCalendarFromCalendar(Calendar calendar, Guid facilityId);

        ResultInfo SaveWorkStationAutoAssignmentConditions(FacilityCalendar facilityCalendar);
    }
}
