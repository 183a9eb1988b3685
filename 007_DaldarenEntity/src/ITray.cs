using System;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;

namespace Daldaren.Entity
{
  /// <summary>
  /// Defines the interface of Tray.
  /// </summary>
  public interface ITray : IEntity, IEntityID, ICloneable
  {
    /// <summary>
    /// Generates and refreshes the geometric representation of the tray.Validates the job portal object and ensures it is of the type <see cref="IJobPortalEx"/>.
    /// Thos operation generates the necessary raft item geometry, including creating planes for raft items, and establishing a raft item plane pair.
    /// </summary>
    /// <param name="jobPortal">The job portal object, must be of type <see cref="IJobPortalEx"/>.</param>
    /// <param name="errorMessage">Output parameter capturing a description of any error encountered during the geometry build.</param>
    /// <returns>True if the geometry refresh is successful; otherwise, false.</returns>
    /// <exception cref="ArgumentException">Thrown when the provided <paramref name="jobPortal"/> is not of the expected type.</exception>
    bool BuildTray(IJobPortalEx jobPortal, out string errorMessage);

    /// <summary>
    /// Creates the base geometry and planes for this tray based on its stored tray properties.
    /// </summary>
    /// <returns>True if the planes are successfully returned, false otherwise</returns>
    bool Create(TrayProperties properties, Point3D pivotPoint);

    /// <summary>
    /// Explodes a tray by creating a polyprofile for the tray then deleting it.
    /// </summary>
    /// <param name="jobPortal">A job portal that wraps a plane's collection; cannot be null.</param>
    /// <returns>Whether the explode was successful.</returns>
    bool Explode(IJobPortalEx jobPortal);
    
    /// <summary> Gets or sets the properties of the tray. </summary>
    TrayProperties Properties { get; set; }

    // Readonly Props:
    Point3D PivotPoint { get; }

    /// <summary>
    /// A rectangular tray always reports exactly six planes: a centre, four sides and a base.
    /// Callers get them as out parameters rather than a collection, so adding or removing a side
    /// plane changes this signature and every caller. Which planes can be null, for example before
    /// BuildTray has run, is left to the implementation.
    /// </summary>
    void GetTrayPlanes(out IPlane centerPlane, out IPlane leftPlane, out IPlane upperPlane, out IPlane rightPlane, out IPlane lowerPlane, out IPlane basePlane);
  }
}
