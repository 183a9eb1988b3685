using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Geometry
{
    /// <summary>
    /// A growable list of 2D points; a polygon's outline read as a closed ring.
    /// </summary>
    [Serializable]
    public partial class FPointArray : List<FPoint>
    {
        /// <summary>
        /// Copies of the points, in order (part 202 saves a truss's profile so).
        /// </summary>
        public FPoint[] ToFPointArray()
        {
            return ConvertAll(point => new FPoint(point)).ToArray();
        }

        public FPointArray()
        {
        }

        public FPointArray(IEnumerable<FPoint> points) : base(points)
        {
        }

        public FPointArray(PolygonN polygon) : base(polygon.Points)
        {
        }

        public FPointArray(Polygon4 polygon) : base(polygon.Points)
        {
        }

        /// <summary>
        /// Adds the point unless an equal one (FPoint equality, within its tolerance) is present.
        /// </summary>
        public bool AddUnique(FPoint point)
        {
            if (Contains(point))
                return false;
            Add(point);
            return true;
        }

        public int IndexOfClosestPoint(FPoint point)
        {
            return IndexOfExtreme(point, 1);
        }

        public int IndexOfPointFurthestAway(FPoint point)
        {
            return IndexOfExtreme(point, -1);
        }

        /// <summary>
        /// The nearest point's index for sign 1, the farthest one's for -1; the first of equally
        /// distant points wins, and an empty array gives -1.
        /// </summary>
        private int IndexOfExtreme(FPoint point, int sign)
        {
            int index = -1;
            for (int i = 0; i < Count; i++)
            {
                if (index < 0 || sign * this[i].DistanceSq(point) < sign * this[index].DistanceSq(point))
                    index = i;
            }
            return index;
        }

        /// <summary>
        /// The two points farthest apart, in array order.
        /// </summary>
        public void GetMostDistantPoints(out FPoint first, out FPoint second)
        {
            this.MostDistantPair((p1, p2) => p1.DistanceSq(p2), out first, out second);
        }

        /// <summary>
        /// Reads the points as a closed ring and drops each point within tol of the line through its
        /// two neighbours, until none is left to drop. With inSequenceOnly only points lying between
        /// their neighbours go (straight runs); otherwise points doubling back along the line (spikes)
        /// go as well. Null when fewer than three points are left.
        /// </summary>
        public FPointArray RemoveCollinearPoints(float tol, bool inSequenceOnly)
        {
            var result = new FPointArray(this);
            result.RemoveFromRing((previous, point, next) => inSequenceOnly
                ? LineSeg.PointOn(previous, next, point, tol)
                : previous.Distance(next) <= tol || new LineEq(previous, next).Distance(point) <= tol);
            return result.Count < 3 ? null : result;
        }

        /// <summary>
        /// The convex hull, counterclockwise (positive signed area) from the lowest-leftmost point.
        /// Points within tol of a kept point are dropped, and a point within tol of the line through
        /// its hull neighbours is no corner. With useInteger the turns are instead tested exactly on
        /// the coordinates rounded to whole numbers.
        /// </summary>
        public static FPointArray ConvexHull(FPointArray points, float tol, bool useInteger)
        {
            var sorted = new FPointArray();
            foreach (FPoint point in points.OrderBy(p => p.X).ThenBy(p => p.Y))
            {
                if (!sorted.Any(kept => kept.Distance(point) <= tol))
                    sorted.Add(point);
            }
            if (sorted.Count < 3)
                return sorted;

            var hull = new FPointArray();
            for (int pass = 0; pass < 2; pass++)
            {
                int chainStart = hull.Count;
                foreach (FPoint point in pass == 0 ? sorted : Enumerable.Reverse(sorted))
                {
                    while (hull.Count >= chainStart + 2 && !IsLeftTurn(hull[hull.Count - 2], hull[hull.Count - 1], point, tol, useInteger))
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(point);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            return hull;
        }

        private static bool IsLeftTurn(FPoint from, FPoint corner, FPoint to, float tol, bool useInteger)
        {
            if (useInteger)
            {
                long fx = (long)Math.Round(from.X), fy = (long)Math.Round(from.Y);
                return ((long)Math.Round(corner.X) - fx) * ((long)Math.Round(to.Y) - fy)
                    - ((long)Math.Round(corner.Y) - fy) * ((long)Math.Round(to.X) - fx) > 0;
            }
            return new LineEq(from, to).Evaluate(corner) < -tol;
        }
    }
}
