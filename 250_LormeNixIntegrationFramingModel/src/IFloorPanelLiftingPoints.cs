/*
 * Wraps the sequence of lifting points for one floor panel.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IFloorPanelLiftingPoints
    {
        IEnumerable<IFloorPanelLiftingPoint> LiftingPoints { get; }
    }
}
