/*
 * Entry on a calendar given by its id, with a settable unit size; the attribute list has no
 * setter, so it is changed in place.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    public interface ISchedulableCalendarEntry
    {
        System.Guid CalendarID { get; }
        decimal UnitSize { get; set; }
        IList<SchedulingAttributesInfo> AttributesInfoList { get; }
    }
}
