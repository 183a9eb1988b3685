using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The scheduled entities' manager, as the production integration service (part 150) and the
    /// calendar screen (part 135) are handed it.
    /// </summary>
    public partial interface IScheduledEntityManagerBC
    {
        ITrackableEntity GetTrackableEntity(BusinessObjectType ownerType, long ownerDbId);

        /// <summary>
        /// Gives the facility's uncompleted entities that the calendar's triggers mark as scheduled
        /// their entries of the calendar (the calendar screen asks it after a save).
        /// </summary>
        IEnumerable<BrokenRule> CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled(Calendar calendar, Guid facilityId);

        /// <summary>Whether any of the scheduling units (by database id) is on a trip.</summary>
        bool EntitiesAreOnTrips(IEnumerable<long> schedulingUnitIds);

        /// <summary>The entry with the id (the scheduling screens re-read one after a save).</summary>
        ScheduledEntity Get(Guid id = default(Guid), long? databaseId = null);

        /// <summary>
        /// The reference (name) of each owner of the type by database id, as the bulk scheduling
        /// dialog shows them beside the rules its entries broke.
        /// </summary>
        IEnumerable<(long, string)> GetOwnerReferencesByIds(BusinessObjectType ownerType, IEnumerable<long> ownerDbIds);

        /// <summary>
        /// The calendar's entries of the facility scheduled between the dates, with the columns of
        /// the calendar's work order template.
        /// </summary>
        IList<ScheduledEntity> GetScheduledEntitiesForTimePeriod(Calendar calendar, DateTime startDate, DateTime endDate, DateTime selectedDate, Guid facilityId);

        /// <summary>The calendar's entries of the scheduling units (by database id).</summary>
        IList<ScheduledEntity> GetScheduledEntitiesByCalendarUnitsId(Guid calendarId, List<long> calendarUnitsIds);

        /// <summary>
        /// The facility's entities that the calendar may schedule and has not, with the columns of
        /// the calendar's work order template.
        /// </summary>
        IList<SchedulableEntity> GetUnscheduledEntities(Calendar calendar, Guid facilityId);

        /// <summary>
        /// The database id of the owner's tracking point that the attribute shows (0 where the
        /// owner has none).
        /// </summary>
        long GetTrackingPointDbId(SchedulingAttributesInfo info, BusinessObjectType ownerType, long entityOwnerId);

        /// <summary>
        /// Moves the entry to the work station on the same day (last in the day's order there);
        /// NoActionRequired where it is already on it.
        /// </summary>
        SchedulingLockAndRefreshStatus AssignScheduledEntityToWorkStation(Calendar calendar, ScheduledEntity scheduledEntity, Guid workStationId, Guid facilityId,
            IList<IScheduledCalendarEntry> scheduledEntities);
    }
}
