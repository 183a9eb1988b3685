using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The contract of <see cref="TrackingPointManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface ITrackingPointManagerBC
    {
        IEnumerable<TrackingPointDefinition> GetActiveTrackingPointDefinitionsForLevel(BusinessObjectType level, Facility facility);

        void RefreshTrackingPoints(ITrackableEntity trackableEntity, ITrackableEntity cachedEntity = null);

        Tuple<List<TrackingPoint>, List<TrackingPoint>> GetParentAndChildTrackingPointFromDatabaseId(long trackingPointDatabaseId);

        void CreateParentTrackingPointDetails(long trackingPointDatabaseId, long parentTrackingPointDatabaseId);

        void LogFailedTrigger(long triggerDatabaseId, string message, BusinessObjectType ownerType, string ownerReference, TriggerErrorItemType triggerItemType, string triggerItemName);
    }
}
