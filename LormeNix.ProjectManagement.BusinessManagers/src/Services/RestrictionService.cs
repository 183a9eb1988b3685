using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessManagers.Services
{
    /// <summary>
    /// The rules of which structures may be changed (archived, purged, locked or restricted ones
    /// may not), shared by the project screens and gadgets through one instance. The dashboard
    /// (part 028) registers that instance in its container; the members come with the parts that
    /// call them.
    /// </summary>
    public interface IRestrictionService
    {
    }

    public class RestrictionService : IRestrictionService
    {
        public static RestrictionService Instance { get; } = new RestrictionService();

        /// <summary>
        /// The structures found restricted during an operation (a save as, a status change),
        /// reported together by <see cref="DisplayRestrictedStructuresMessage"/>.
        /// </summary>
        public IList<Structure> RestrictedStructures { get; } = new List<Structure>();

        /// <summary>Whether the structure is restricted (a job restrictor tracking point holds it).</summary>
        public bool IsRestricted(Structure structure)
        {
            return structure != null && structure.IsRestricted;
        }

        /// <summary>Whether the order transaction is archived or purged.</summary>
        public bool IsArchivedOrPurged(OrderTransaction orderTransaction)
        {
            return orderTransaction != null && (orderTransaction.IsArchived || orderTransaction.IsPurged);
        }

        /// <summary>
        /// Whether the order transaction can't be edited for its lock: the level holds no edit lock
        /// of it (another user holds it, or it could not be taken).
        /// </summary>
        public bool IsLocked(EntityLock currentLevelLock, OrderTransaction orderTransaction)
        {
            return orderTransaction != null && (currentLevelLock == null || !currentLevelLock.IsEditLock);
        }

        public bool IsLockedOrRestricted(EntityLock currentLevelLock, Structure structure, OrderTransaction orderTransaction)
        {
            return IsLocked(currentLevelLock, orderTransaction) || IsRestricted(structure);
        }

        public bool IsArchivedPurgedOrRestricted(Structure structure, OrderTransaction orderTransaction)
        {
            return IsArchivedOrPurged(orderTransaction) || IsRestricted(structure);
        }

        /// <summary>Whether the tracking point's definition restricts the jobs it is set on.</summary>
        public bool IsRestrictorTrackingPoint(TrackingPoint trackingPoint)
        {
            if (trackingPoint == null)
            {
                return false;
            }

            var definition = EntityCacheFactory.Instance.GetCache<TrackingPointDefinition>().GetValue(trackingPoint.TrackingPointDefinitionId);
            return definition != null && definition.IsJobRestrictor;
        }

        /// <summary>Notes a structure found restricted, once.</summary>
        public void AddToRestrictedStructures(Structure structure)
        {
            if (structure != null && !RestrictedStructures.Contains(structure))
            {
                RestrictedStructures.Add(structure);
            }
        }

        /// <summary>
        /// Tells the user which structures were found restricted (by their references), then
        /// forgets them; nothing where none was.
        /// </summary>
        public void DisplayRestrictedStructuresMessage()
        {
            if (RestrictedStructures.Count == 0)
            {
                return;
            }

            string message = RestrictedStructures.Count == 1
                ? string.Format(Resource.Restricted_SingleStructureReferenceMessage, RestrictedStructures[0].Reference)
                : string.Format(Resource.Restricted_MultiStructureReferenceMessage, string.Join(", ", RestrictedStructures.Select(s => s.Reference)));
            RestrictedStructures.Clear();
            MessageBoxEx.ShowWarningMessage(message);
        }

        /// <summary>
        /// Whether a tracking point may be updated from the portals (the management integration's
        /// editable API, part 153): not on a restricted structure, unless the point is one of the
        /// restrictors that hold it (setting those lifts the restriction). Where it may not, the
        /// message tells which structure is restricted; nothing is shown, the portal shows the
        /// message. The user's own edit permission on the point was checked when the field was made
        /// editable, so userId narrows nothing more here.
        /// </summary>
        public bool CanUpdateTrackingPointPortal(TrackingPoint trackingPoint, ITrackableEntity parent, Guid userId, ref string message)
        {
            if (trackingPoint == null)
            {
                throw new ArgumentNullException(nameof(trackingPoint));
            }

            if (parent is Structure structure && IsRestricted(structure) && !IsRestrictorTrackingPoint(trackingPoint))
            {
                message = string.Format(Resource.Restricted_SingleStructureReferenceMessage, structure.Reference);
                return false;
            }

            return true;
        }
    }
}
