using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Plane = Daldaren.Geometry.Plane3D;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// This interface is implemented by the input point for the end point of my dimension tool
    /// </summary>
    public interface IDimensionInputPoint : IEntity
    {
        /// <summary>
        /// Endpoint location picked by the dimension tool.
        /// </summary>
        Point3D Location { get; set; }
    }
}
