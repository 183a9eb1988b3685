using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A growable list of 3D points, such as the vertices of a polygon.</summary>
    public class Point3DArray : List<Point3D>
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
        /// A copy of the closed outline without the points that lie within the tolerance of the line
        /// through their neighbours, nor those closer than minimumDistance to the point kept before
        /// them; null when fewer than three points remain.
        /// </summary>
        public Point3DArray RemoveCollinearPoints(float tolerance, float minimumDistance)
        {
            var result = new Point3DArray(this);
            bool removed = true;
            while (removed && result.Count >= 3)
            {
                removed = false;
                for (int i = 0; i < result.Count && result.Count >= 3; i++)
                {
                    Point3D previous = result[(i + result.Count - 1) % result.Count];
                    Point3D next = result[(i + 1) % result.Count];
                    bool tooClose = result[i].Distance(previous) <= minimumDistance;
                    if (tooClose || new LineEq3D(previous, next).IsPointOnLine(result[i], tolerance))
                    {
                        result.RemoveAt(i);
                        removed = true;
                        i--;
                    }
                }
            }

            return result.Count >= 3 ? result : null;
        }
    }
}
