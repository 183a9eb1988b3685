using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// Whether the current user may set a tracking point (the multi-family job creation of the
    /// projects screens, part 182, asks it of the delivery and production points).
    /// </summary>
    public partial class TrackingPointDefinitionManagerBC
    {
        /// <summary>
        /// A tracking point that is not secured may be set by every user; a secured one only by a
        /// user whose dynamic permission on the definition gives Modify at the facility (as the
        /// secured transaction statuses are read).
        /// </summary>
        public bool UserHasPermissionForTrackingPoint(TrackingPointDefinition trackingPointDefinition, Guid facilityId)
        {
            if (trackingPointDefinition == null)
            {
                throw new ArgumentNullException(nameof(trackingPointDefinition));
            }

            if (!trackingPointDefinition.IsSecure)
            {
                return true;
            }

            Privilege privilege = SecurityAPI.Instance.GetDynamicPermissionPrivilege(trackingPointDefinition.Id, facilityId);
            return privilege.HasFlag(Privilege.Update);
        }
    }

    public partial interface ITrackingPointDefinitionManagerBC
    {
        bool UserHasPermissionForTrackingPoint(TrackingPointDefinition trackingPointDefinition, Guid facilityId);
    }
}
