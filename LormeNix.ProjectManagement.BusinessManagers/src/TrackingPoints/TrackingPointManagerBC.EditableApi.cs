using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// What the management integration's editable API (part 153) reads of configured tracking points
    /// before it changes one: their names, for its messages, and whether an owner's tracking point
    /// still waits on predecessors.
    /// </summary>
    public partial class TrackingPointManagerBC
    {
        /// <summary>
        /// The names of the configured tracking points (tracking point definitions) with the ids
        /// given, as the database lists them.
        /// </summary>
        public IEnumerable<string> GetTrackingPointNames(IEnumerable<Guid> configureTrackingPointIds)
        {
            return TrackingPointDAC.GetTrackingPointNames((configureTrackingPointIds ?? Enumerable.Empty<Guid>()).ToList());
        }

        /// <summary>
        /// Whether the owner's tracking point of the definition has a predecessor not yet completed.
        /// </summary>
        public bool TrackingPointHasIncompletePredecessors(long ownerDbId, BusinessObjectType ownerType, Guid trackingPointDefinitionId)
        {
            return TrackingPointDAC.TrackingPointHasIncompletePredecessors(ownerDbId, ownerType, trackingPointDefinitionId, null);
        }
    }
}
