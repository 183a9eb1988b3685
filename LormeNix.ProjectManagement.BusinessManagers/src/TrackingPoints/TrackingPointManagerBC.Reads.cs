using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The tracking point reads and links the projects screens (part 182) call, handed on to the
    /// tracking point DAC (117) and its stored procedures: an owner's tracking points read again,
    /// a tracking point's parents and children, a parent-child link, and a failed trigger's log.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        private TrackingPointDAC TrackingPointDAC => (TrackingPointDAC)DAC;

        /// <summary>
        /// Reads the owner's tracking points again from the database (those its own kind owns), in
        /// place of those it holds; the cached copy, where one is given, gets the same. An owner
        /// not saved yet keeps its own.
        /// </summary>
        public void RefreshTrackingPoints(ITrackableEntity trackableEntity, ITrackableEntity cachedEntity = null)
        {
            if (trackableEntity == null || !trackableEntity.DatabaseId.HasValue)
            {
                return;
            }

            IList<TrackingPoint> trackingPoints = TrackingPointDAC.GetTrackingPointFromDB(trackableEntity.Id, trackableEntity.DatabaseId.Value, trackableEntity.BusinessObjectType);
            ReplaceTrackingPoints(trackableEntity, trackingPoints);
            if (cachedEntity != null && !ReferenceEquals(cachedEntity, trackableEntity))
            {
                ReplaceTrackingPoints(cachedEntity, trackingPoints);
            }
        }

        private static void ReplaceTrackingPoints(ITrackableEntity owner, IEnumerable<TrackingPoint> trackingPoints)
        {
            owner.TrackingPoints.Clear();
            foreach (TrackingPoint trackingPoint in trackingPoints)
            {
                owner.TrackingPoints.Add(trackingPoint);
            }
        }

        /// <summary>
        /// The parents (first) and children (second) of the tracking point with this database id.
        /// </summary>
        public Tuple<List<TrackingPoint>, List<TrackingPoint>> GetParentAndChildTrackingPointFromDatabaseId(long trackingPointDatabaseId)
        {
            return TrackingPointDAC.GetParentAndChildTrackingPointFromId(trackingPointDatabaseId);
        }

        /// <summary>Links the tracking point to a parent tracking point.</summary>
        public void CreateParentTrackingPointDetails(long trackingPointDatabaseId, long parentTrackingPointDatabaseId)
        {
            TrackingPointDAC.CreateParentTrackingPointDetails(trackingPointDatabaseId, parentTrackingPointDatabaseId);
        }

        /// <summary>Logs a trigger that failed for an owner, with the item that fired it.</summary>
        public void LogFailedTrigger(long triggerDatabaseId, string message, BusinessObjectType ownerType, string ownerReference, TriggerErrorItemType triggerItemType, string triggerItemName)
        {
            TrackingPointDAC.LogFailedTrigger(triggerDatabaseId, message, ownerType, ownerReference, triggerItemType, triggerItemName);
        }
    }
}
