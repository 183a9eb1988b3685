/*
 * A reduction at a 2D location, with a depth and a heel type.
 */
using LormeNix.Geometry;

namespace LormeNix.ModeledTruss.Details
{
  public interface IReductionDetail
  {
    Point2D Location { get; }
    float Depth { get; }
    RoofNonEndVerticalHeelTypes Type { get; }
  }
}
