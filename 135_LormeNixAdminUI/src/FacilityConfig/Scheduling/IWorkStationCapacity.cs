/*
 * Capacity of a work station for a scheduled date and priority; only Capacity is settable.
 */
using System;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public interface IWorkStationCapacity
    {
        Guid WorkStationId { get; }
        decimal Capacity { get; set; }

        DateTime ScheduledDate { get; }
        int ScheduledPriority { get; }
    }
}
