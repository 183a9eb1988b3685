// The lines of a floor panel, of obstructions and of non-design connectors that part 186's floor
// panel report (ShowFloorPanel) switches on and off: written from that caller, with only the lines
// it names. As in ReportLineIDs.cs, each line's value is its switch bit (see Types.MaskDetail).
namespace Daldaren.Entity
{
  /// <summary>The lines of a floor panel (family FloorPanel): its outline.</summary>
  public enum FloorPanelLineID
  {
    Panel
  }

  /// <summary>
  /// The lines of an obstruction (family Obstruction): its outline in this design, its pathway,
  /// and the assembly and movable markers the report shows with the obstruction labels.
  /// </summary>
  public enum ObstructionLineID
  {
    ThisDesign,
    Pathway,
    Assembly,
    MovableMarker
  }

  /// <summary>The lines of a connector placed without design (family Connector): its geometry and label.</summary>
  public enum NonDesignConnectorGeomIDs
  {
    Geometry,
    Label
  }
}
