/*
 * An entry placed at a work station on a date, with a priority, unit size and completion flag.
 * Unlike the other entry kinds, it has its own Guid Id.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.Scheduling
{
    public interface IScheduledCalendarEntry
    {
        System.Guid Id { get; }
        System.Guid WorkStationsID { get; set; }
        DateTime ScheduledDate { get; set; }
        int ScheduledPriority { get; set; }
        decimal UnitSize { get; set; }
        bool IsCompleted { get; set; }
        IList<SchedulingAttributesInfo> AttributesInfoList { get; }
    }
}
