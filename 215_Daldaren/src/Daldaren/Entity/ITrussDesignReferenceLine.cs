using Daldaren.Geometry;
using LormeNix.FabricatedItems;

namespace Daldaren.Entity
{
  /// <summary>
  /// Reference line of a member used by the truss design
  /// </summary>
  public interface ITrussDesignReferenceLine
  {
    /// <summary>
    /// Gets the member the reference line belongs to.
    /// </summary>
    ITrussMember Member { get; }

    /// <summary>
    /// Gets the reference segment.
    /// </summary>
    LineSeg ReferenceSegment { get; }
  }
}
