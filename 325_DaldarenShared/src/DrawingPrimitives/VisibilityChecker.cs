using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared
{
    /// <summary>
    /// The switches a view shows (its overall mask), and what it hides besides: entities,
    /// user-defined layers and release groupings.
    /// </summary>
    public partial class VisibilityChecker
    {
        public VisibilityChecker(Mask overallMask)
        {
            OverallMask = overallMask;
        }

        public Mask OverallMask { get; set; }

        public ICollection<Guid> HiddenEntities { get; } = new HashSet<Guid>();

        public ICollection<Guid> HiddenLayers { get; } = new HashSet<Guid>();

        public ICollection<Guid> HiddenGroupings { get; } = new HashSet<Guid>();

        /// <summary>
        /// Whether the view shows a mask: one of its switches on, or, with the full mask, all of them.
        /// </summary>
        public bool IsVisible(Mask mask, bool isVisibleFullMask)
        {
            return isVisibleFullMask ? mask.IsWithin(OverallMask) : mask.Intersects(OverallMask);
        }

        /// <summary>
        /// Whether the view shows the entity: neither it, nor one of its layers, nor its release
        /// grouping is hidden.
        /// </summary>
        public bool IsVisible(Guid entityID, Guid[] userDefinedLayerIDs, Guid groupingID)
        {
            return !HiddenEntities.Contains(entityID)
                && (userDefinedLayerIDs == null || !userDefinedLayerIDs.Any(HiddenLayers.Contains))
                && !HiddenGroupings.Contains(groupingID);
        }
    }
}
