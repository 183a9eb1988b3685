using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Bearings
{
  /// <summary>
  /// A bearing of a truss, as the truss, its analogs and its readers see it; AlmedexBearing
  /// implements it.
  /// </summary>
  public interface IBearing
  {
    /// <summary>The bearing's reference point.</summary>
    Point2D Point { get; }
    /// <summary>The bearing's size along the truss.</summary>
    float Size { get; }
    float SizeY { get; }
    /// <summary>Which edge of the bearing the point is on.</summary>
    BearingLocation Location { get; }
    BearingFixity FixityType { get; }
    BearingSymbolTypeEnum BearingSymbolType { get; }
    bool IsTopChordBearing { get; }
    bool IsReleasedBearing { get; }
    string BearingLabel { get; }
    int UserDefinedForcePerpToGrain { get; }
    // Read by the North American truss helper (part 189): a bearing found by its identity.
    System.Guid ID { get; }
  }
}
