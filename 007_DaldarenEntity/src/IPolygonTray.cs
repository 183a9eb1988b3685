using System;
using System.Collections.Generic;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
  /// <summary>
  /// Polygon counterpart of ITray. It has the same build and explode contract, but its shape comes
  /// from PolygonTrayProperties and its planes come as a list.
  /// </summary>
  public interface IPolygonTray : IEntity, IEntityID, ICloneable
  {
    /// <summary>
    /// Unlike ITray.Create, this takes no pivot point, so PivotPoint has to come from the
    /// properties or from the implementation.
    /// </summary>
    bool Create(PolygonTrayProperties properties);
    
    /// <summary> Generates and refreshes the geometric representation of the tray.Validates the job portal object and ensures it is of the type <see cref="IJobPortalEx"/>.
    /// Thos operation generates the necessary raft item geometry, including creating planes for raft items, and establishing a raft item plane pair.</summary>
    bool BuildTray(IJobPortalEx jobPortal, out string errorMessage);

    /// <summary>
    /// Explodes a tray by creating a polyprofile for the tray then deleting it.
    /// </summary>
    /// <param name="jobPortal">A job portal that wraps a plane's collection; cannot be null.</param>
    /// <returns>Whether the explode was successful.</returns>
    bool Explode(IJobPortalEx jobPortal);
    
    /// <summary> Gets or sets the properties of the polygon tray. </summary>
    PolygonTrayProperties Properties { get; set; }

    // Readonly Props:
    Point3D PivotPoint { get; }
    /// <summary>
    /// The list length follows the polygon, not a fixed set of sides.
    /// </summary>
    List<IPlane> GetTrayPlanes();
    /// <summary>
    /// This one is settable, unlike the read-only members above.
    /// </summary>
    IEntity ReferenceObject { get; set; }
  }
}
