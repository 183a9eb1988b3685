/*
 * Declares the auto-scheduling of a tracking point against calendars and work station capacities;
 * the outcome status is one of the five listed below.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.Projects.UI.Shared.Tracking;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// Enum values are numbered by position from zero, so inserting a member before another changes
    /// the numeric value of every later member.
    /// </summary>
    public enum AutoScheduleResultStatus
    {
        Success,
        Failure,
        Cancelled,
        EndlessLoop,
        NoStartDate
    }

    public interface IAutoScheduler
    {
        TrackingPointItem? GetSchedulingTrackingPointItem(ITrackableEntity trackableEntity, Calendar calendar);
        /// <summary>
        /// May return null. The capacities come back through an out dictionary keyed by Guid, and
        /// calendarsUsed is optional, defaulting to null.
        /// </summary>
        AutoScheduleResult? GetWorkStationCapacities(SchedulingUnit schedulingUnit, ITrackableEntity trackableEntity, Calendar calendar, FacilityCalendar facilityCalendar, Guid? workStationId,
            out Dictionary<Guid, WorkStationCapacity> calendarCapacities, List<Guid>? calendarsUsed = null);
        void HandleResult(AutoScheduleResult result);
        /// <summary>
        /// chainedFacilityCalendarId and calendarsUsed are optional and may be null, while
        /// facilityId is required.
        /// </summary>
        AutoScheduleResult ScheduleTrackingPoint(TrackingPointItem trackingPointItem, ITrackableEntity trackableEntity,
            Guid facilityId, List<Guid>? calendarsUsed = null, Guid? chainedFacilityCalendarId = null);
    }
}
