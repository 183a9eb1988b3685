using System;
using LormeNix.Administration.BusinessLogic.TrackingPoints;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The ids of the system tracking points that the management screens look up by name. A
    /// production group's tracking points are the production tracking points that the production
    /// integration (part 031) sets on it from the group's milestones: cutting complete sets
    /// <see cref="TrackingPointFacilityBC.ProductionTrackingPoint_SawComplete"/>, assembly complete
    /// <see cref="TrackingPointFacilityBC.ProductionTrackingPoint_DeliveryOrderComplete"/>; so the
    /// group's Cut and Built points are those. Partial: other parts add the ids they look up in
    /// files of their own.
    /// </summary>
    public static partial class TrackingPointDefinitionIds
    {
        /// <summary>
        /// The production group's point completed when its assembly is complete (built).
        /// </summary>
        public static readonly Guid ProductionGroupTrackingPoint_Built_NA = TrackingPointFacilityBC.ProductionTrackingPoint_DeliveryOrderComplete;

        /// <summary>
        /// The production group's point completed when its cutting is complete.
        /// </summary>
        public static readonly Guid ProductionGroupTrackingPoint_Cut_NA = TrackingPointFacilityBC.ProductionTrackingPoint_SawComplete;
    }
}
