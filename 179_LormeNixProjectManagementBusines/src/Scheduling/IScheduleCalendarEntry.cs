/*
 * Calendar entry tied to an owner by database id and business object type, with a unit size and an
 * attribute list changed in place.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    public interface IScheduleCalendarEntry
    {
        long OwnerDbId { get; set; }
        BusinessObjectType OwnerType { get; set; }
        decimal UnitSize { get; set; }
        IList<SchedulingAttributesInfo> AttributesInfoList { get; }
    }
}
