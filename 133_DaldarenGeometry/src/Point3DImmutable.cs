// A point used for all 3D coordinate and measurements

using System;
using System.Diagnostics;
using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;


namespace Daldaren.Geometry
{
  /// <summary>
  /// A class that contains x, y, z coordinates.
  /// </summary>
  [Serializable,
  DebuggerDisplay( "({x}, {y}, {z})" ),
  GuaranteedImmutable]
  [Obsolete( "The Point3DImmutable class has been made obsolete.  " +
      "Point3D is now immutable and should be used instead.", false )]
  public class Point3DImmutable : Point3D
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public Point3DImmutable( Point3D src ) : base( src.X, src.Y, src.Z, src.Tolerance ) { }
    /// <summary>
    /// Constructor.
    /// </summary>
    public Point3DImmutable( float fXdata, float fYdata, float fZdata, float fTolSet ) : base( fXdata, fYdata, fZdata, fTolSet ) { }
  }
}
