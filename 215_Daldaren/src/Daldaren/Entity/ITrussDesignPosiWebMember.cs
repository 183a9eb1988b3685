using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
  /// <summary>
  /// Metal web member used by the truss design
  /// </summary>
  public interface ITrussDesignPosiWebMember : IEntity
  {
    /// <summary>
    /// Gets the outline of the web member.
    /// </summary>
    PolygonN Polygon { get; }
  }
}
