using System;
using System.Collections.Generic;

namespace Daldaren.Geometry
{
    /// <summary>
    /// A growable list of 3D points; a 3D polygon's vertices read as a closed ring.
    /// </summary>
    [Serializable]
    public partial class Point3DArray : List<Point3D>
    {
        public Point3DArray()
        {
        }

        public Point3DArray(IEnumerable<Point3D> points) : base(points)
        {
        }

        public Point3D[] CopyToArray()
        {
            return ToArray();
        }

        /// <summary>
        /// The two points farthest apart, in array order.
        /// </summary>
        public void GetMostDistantPoints(out Point3D first, out Point3D second)
        {
            this.MostDistantPair((p1, p2) => p1.SqDistance(p2), out first, out second);
        }

        /// <summary>
        /// Reads the points as a closed ring and drops each point within tol of the line through its
        /// two neighbours, or whose turn from one neighbour to the other is within angleTolerance
        /// (radians) of straight, until none is left to drop; an angleTolerance of 0 leaves only the
        /// distance test. Null when fewer than three points are left.
        /// </summary>
        public Point3DArray RemoveCollinearPoints(float tol, float angleTolerance)
        {
            var result = new Point3DArray(this);
            result.RemoveFromRing((previous, point, next) => new LineEq3D(previous, next).IsPointOnLine(point, tol)
                || new Vector3D(previous, point).Angle(new Vector3D(point, next)) < angleTolerance);
            return result.Count < 3 ? null : result;
        }
    }
}
