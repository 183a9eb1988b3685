/*
 * Wraps one growable list of lifting points. The interface shows it as a read-only IEnumerable and
 * the public property as a mutable List, and both refer to the same instance.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class FloorPanelLiftingPoints : IFloorPanelLiftingPoints
  {
    private List<IFloorPanelLiftingPoint> _liftingPoints = new List<IFloorPanelLiftingPoint>();
    
    IEnumerable<IFloorPanelLiftingPoint> IFloorPanelLiftingPoints.LiftingPoints
    {
      get { return LiftingPoints; }
    }
    
    public List<IFloorPanelLiftingPoint> LiftingPoints
    {
      get { return _liftingPoints; }
    }
  }
}
