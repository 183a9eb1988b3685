using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// The side of the given outline (an entity's plan polygon) this segment picks, at height
        /// 0: the side lying along the segment's own line (the nearest to its middle); without a
        /// line of its own, the side at its index. Null for an empty outline.
        /// </summary>
        public LineSeg3D LineSegment(PolygonN polygon)
        {
            if (polygon == null)
                return null;
            var sides = new List<LineSeg>(polygon.Sides);
            if (sides.Count == 0)
                return null;
            LineSeg chosen = null;
            LineSeg own = Seg2D;
            if (own != null)
            {
                FPoint middle = own.MidPoint;
                float best = float.MaxValue;
                foreach (LineSeg side in sides)
                {
                    float distance = side.Distance(middle);
                    if (distance < best)
                    {
                        best = distance;
                        chosen = side;
                    }
                }
            }
            else
            {
                chosen = sides[((Index % sides.Count) + sides.Count) % sides.Count];
            }
            return new LineSeg3D(new Point3D(chosen.StartPoint, 0), new Point3D(chosen.EndPoint, 0));
        }
    }
}
