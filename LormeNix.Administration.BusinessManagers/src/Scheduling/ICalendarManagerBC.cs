using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// The calendars' manager, as the admin, projects and production screens (parts 135, 153, 182)
    /// are handed it.
    /// </summary>
    public interface ICalendarManagerBC : IRootEntityManagerBC<Calendar>
    {
        IEnumerable<CalendarModel> GetCalendarsCollectionForFacility(Guid facilityId, BusinessObjectType schedulingLevel, bool getInactiveCalendars);

        bool AreSchedulingUnitsAssociatedWithCalendar(Guid calendarId, Guid facilityId);

        IEnumerable<BrokenRule> CheckIfTrackingPointsAreActive(IEnumerable<TrackingPointFacility> trackingPointFacilities, EntityCollection<CalendarTrackingPoint> triggers);

        void FullyRealizeCalendar(Calendar calendar);

        ResultInfo SaveUnselectedCalendarChanges(IEnumerable<Calendar> calendars);

        // Every calendar (the management integration's production calendars, part 153).
        List<Calendar> GetAllItems();
    }
}
