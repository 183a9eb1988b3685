using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A growable list of plan points.</summary>
    public class FPointArray : List<FPoint>
    {
        public FPointArray()
        {
        }

        public FPointArray(IEnumerable<FPoint> points) : base(points)
        {
        }

        /// <summary>The two points farthest apart; both null for an empty array.</summary>
        public void GetMostDistantPoints(out FPoint point1, out FPoint point2)
        {
            point1 = Count > 0 ? this[0] : null;
            point2 = point1;
            float best = -1.0f;
            for (int i = 0; i < Count; i++)
            {
                for (int j = i + 1; j < Count; j++)
                {
                    float distSq = this[i].DistanceSq(this[j]);
                    if (distSq > best)
                    {
                        best = distSq;
                        point1 = this[i];
                        point2 = this[j];
                    }
                }
            }
        }

        /// <summary>
        /// The convex hull of the points, counter-clockwise from the lowest-left point (monotone chain).
        /// Points within the tolerance of a hull edge's line are left out; with useInteger the
        /// coordinates are rounded to whole numbers first.
        /// </summary>
        public static FPointArray ConvexHull(FPointArray points, float tol, bool useInteger)
        {
            var sorted = points
                .Select(p => useInteger ? new FPoint((float)Math.Round(p.X), (float)Math.Round(p.Y)) : new FPoint(p.X, p.Y))
                .OrderBy(p => p.X).ThenBy(p => p.Y).ToList();
            var hull = new FPointArray();
            if (sorted.Count < 3)
            {
                hull.AddRange(sorted);
                return hull;
            }

            var chain = new List<FPoint>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = chain.Count;
                foreach (var p in sorted)
                {
                    while (chain.Count >= start + 2 && Turn(chain[chain.Count - 2], chain[chain.Count - 1], p) <= tol)
                    {
                        chain.RemoveAt(chain.Count - 1);
                    }

                    chain.Add(p);
                }

                chain.RemoveAt(chain.Count - 1);
                sorted.Reverse();
            }

            hull.AddRange(chain);
            return hull;
        }

        /// <summary>The distance of p to the left of the line a-b (negative to its right).</summary>
        private static float Turn(FPoint a, FPoint b, FPoint p)
        {
            float length = a.Distance(b);
            float cross = ((b.X - a.X) * (p.Y - a.Y)) - ((b.Y - a.Y) * (p.X - a.X));
            return length == 0.0f ? 0.0f : cross / length;
        }
    }
}
