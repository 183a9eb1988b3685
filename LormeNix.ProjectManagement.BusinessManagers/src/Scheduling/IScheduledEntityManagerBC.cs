using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The scheduled entities' manager, as the production integration service (part 150) and the
    /// calendar screen (part 135) are handed it.
    /// </summary>
    public interface IScheduledEntityManagerBC
    {
        ITrackableEntity GetTrackableEntity(BusinessObjectType ownerType, long ownerDbId);

        /// <summary>
        /// Gives the facility's uncompleted entities that the calendar's triggers mark as scheduled
        /// their entries of the calendar (the calendar screen asks it after a save).
        /// </summary>
        IEnumerable<BrokenRule> CreateScheduledEntitiesFromUncompleteEntitiesMarkedAsScheduled(Calendar calendar, Guid facilityId);

        /// <summary>Whether any of the scheduling units (by database id) is on a trip.</summary>
        bool EntitiesAreOnTrips(IEnumerable<long> schedulingUnitIds);
    }
}
