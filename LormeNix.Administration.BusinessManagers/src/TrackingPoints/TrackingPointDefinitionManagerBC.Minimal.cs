using System;
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// A definition without its relationships, as the production API (part 153) reads it to set a
    /// tracking point from the floor.
    /// </summary>
    public partial class TrackingPointDefinitionManagerBC
    {
        /// <summary>
        /// The cached definition of the id, or else a shallow one read without its children (not
        /// cached).
        /// </summary>
        public TrackingPointDefinition GetMinimal(Guid id)
        {
            return Get(id, false);
        }
    }

    public partial interface ITrackingPointDefinitionManagerBC
    {
        TrackingPointDefinition GetMinimal(Guid id);
    }
}
