/*
 * Holds the tracking points for the current entity in an observable collection. It adds change
 * tracking through HasChanges, RaiseHasChanges and HasChanged, audit rollback, and settable flags
 * for two tracking-point permissions.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
    using System;

    public interface ITrackingPointService : IBaseProjectService, IAuditRollbackService
    {
        event EventHandler HasChanged;

        EnhancedObservableCollection<TrackingPointModel> TrackingPoints { get; }

        void RaiseHasChanges();

        bool HasChanges { get; }

        /// <summary>
        /// The reload key may be a Guid, a database id, or both, and each of them is optional.
        /// </summary>
        void ForceReload(Guid? id, long? databaseId, BusinessObjectType? businessObjectType);

        bool HasManageTrackingPointsPermission { get; set; }

        bool HasEditTrackingPointUserPermission { get; set; }
    }
}
