using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    public partial class ConnectionObject
    {
        /// <summary>The points where the two touch, in world coordinates (WorldIntersectionObject, under part 204's name).</summary>
        public Point3DArray Intersection()
        {
            return WorldIntersectionObject();
        }
    }
}
