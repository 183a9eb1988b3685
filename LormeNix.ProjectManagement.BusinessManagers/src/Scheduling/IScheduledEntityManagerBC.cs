using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The scheduled entities' manager, as the production integration service (part 150) is handed
    /// it: the object that a scheduled or schedulable entry belongs to.
    /// </summary>
    public interface IScheduledEntityManagerBC
    {
        ITrackableEntity GetTrackableEntity(BusinessObjectType ownerType, long ownerDbId);
    }
}
