using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A closed plan polygon of any number of points; the last point joins the first.</summary>
    public partial class PolygonN
    {
        private readonly List<FPoint> _points = new List<FPoint>();

        public PolygonN()
        {
        }

        public PolygonN(IEnumerable<FPoint> points)
        {
            _points.AddRange(points);
        }

        public FPoint this[int index]
        {
            get { return _points[index]; }
            set { _points[index] = value; }
        }

        /// <summary>A copy of the points, in order.</summary>
        public FPoint[] Points => _points.ToArray();

        public int NumPoints => _points.Count;

        /// <summary>The sides in order, the closing side last; none for fewer than two points.</summary>
        public IEnumerable<LineSeg> Sides
        {
            get
            {
                if (NumPoints < 2)
                {
                    yield break;
                }

                for (int index = 0; index < NumPoints; index++)
                {
                    yield return new LineSeg(_points[index], _points[(index + 1) % NumPoints]);
                }
            }
        }

        public void AddPoint(FPoint point)
        {
            _points.Add(point);
        }

        /// <summary>Twice the signed area by the shoelace formula: positive when the points run counter-clockwise.</summary>
        private double DoubleAreaCounterClockwise()
        {
            double sum = 0.0;
            for (int index = 0; index < NumPoints; index++)
            {
                FPoint p0 = _points[index];
                FPoint p1 = _points[(index + 1) % NumPoints];
                sum += ((double)p0.X * p1.Y) - ((double)p1.X * p0.Y);
            }

            return sum;
        }

        /// <summary>Whether the points run clockwise, with y up.</summary>
        public bool IsClockwise()
        {
            return DoubleAreaCounterClockwise() < 0.0;
        }

        public float Left()
        {
            return NumPoints > 0 ? _points.Min(p => p.X) : 0.0f;
        }

        public float Right()
        {
            return NumPoints > 0 ? _points.Max(p => p.X) : 0.0f;
        }

        public float Top()
        {
            return NumPoints > 0 ? _points.Max(p => p.Y) : 0.0f;
        }

        public float Bottom()
        {
            return NumPoints > 0 ? _points.Min(p => p.Y) : 0.0f;
        }

        /// <summary>The side that starts at the point with the given index.</summary>
        public LineSeg Side(int index)
        {
            return new LineSeg(_points[index], _points[(index + 1) % NumPoints]);
        }

        /// <summary>The mean of the points.</summary>
        public FPoint Centre()
        {
            return new FPoint(_points.Average(p => p.X), _points.Average(p => p.Y));
        }

        /// <summary>The side nearest the point, and the index of its start point; null and -1 with no points.</summary>
        public LineSeg ClosestSideToPoint(FPoint point, out int index)
        {
            index = -1;
            LineSeg closest = null;
            float best = float.MaxValue;
            for (int i = 0; i < NumPoints; i++)
            {
                LineSeg side = Side(i);
                float distance = side.DistanceSq(point);
                if (distance < best)
                {
                    best = distance;
                    closest = side;
                    index = i;
                }
            }

            return closest;
        }

        /// <summary>
        /// The start index of the side most nearly parallel to the given side, other than the side
        /// itself: for a rectangle, side 0 gives side 2.
        /// </summary>
        public int IndexStartOfOppositeSide(int indexSide)
        {
            FPoint direction = _points[(indexSide + 1) % NumPoints] - _points[indexSide];
            int result = (indexSide + 2) % NumPoints;
            double bestSine = double.MaxValue;
            for (int i = 0; i < NumPoints; i++)
            {
                // The neighbouring sides share a point with the side, so they are never opposite.
                if (i == indexSide || i == (indexSide + 1) % NumPoints || (i + 1) % NumPoints == indexSide)
                {
                    continue;
                }

                FPoint other = _points[(i + 1) % NumPoints] - _points[i];
                double lengths = direction.VectorMagnitude() * other.VectorMagnitude();
                double sine = lengths == 0.0 ? double.MaxValue : Math.Abs((direction.X * other.Y) - (direction.Y * other.X)) / lengths;
                if (sine < bestSine)
                {
                    bestSine = sine;
                    result = i;
                }
            }

            return result;
        }

        /// <summary>Reverses the order of the points where they do not already run the asked way.</summary>
        public void MakeClockwiseOrAntiClockwise(bool clockwise)
        {
            if (NumPoints >= 3 && IsClockwise() != clockwise)
            {
                _points.Reverse();
            }
        }

        /// <summary>
        /// Whether the segment reaches into the polygon: an end lies strictly inside, it crosses a
        /// side, or its midpoint lies strictly inside. A segment along the outline does not.
        /// </summary>
        public bool IsLineIntersectingOrInsideButNotOn(LineSeg seg, float tol)
        {
            if (seg == null || NumPoints < 3)
            {
                return false;
            }

            if (IsStrictlyInside(seg[0], tol) || IsStrictlyInside(seg[1], tol) || IsStrictlyInside(seg.MidPoint, tol))
            {
                return true;
            }

            foreach (LineSeg side in Sides)
            {
                float d0 = Cross(side[0], side[1], seg[0]);
                float d1 = Cross(side[0], side[1], seg[1]);
                float d2 = Cross(seg[0], seg[1], side[0]);
                float d3 = Cross(seg[0], seg[1], side[1]);
                if (((d0 > tol && d1 < -tol) || (d0 < -tol && d1 > tol)) && ((d2 > tol && d3 < -tol) || (d2 < -tol && d3 > tol)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>The distance of p to the left of the line a-b (negative to its right).</summary>
        private static float Cross(FPoint a, FPoint b, FPoint p)
        {
            float length = a.Distance(b);
            return length == 0.0f ? 0.0f : (((b.X - a.X) * (p.Y - a.Y)) - ((b.Y - a.Y) * (p.X - a.X))) / length;
        }

        /// <summary>Whether the point lies inside the polygon and farther than the tolerance from its outline.</summary>
        private bool IsStrictlyInside(FPoint point, float tol)
        {
            if (Sides.Any(side => side.DistanceSq(point) <= tol * tol))
            {
                return false;
            }

            bool inside = false;
            for (int i = 0, j = NumPoints - 1; i < NumPoints; j = i++)
            {
                FPoint pi = _points[i];
                FPoint pj = _points[j];
                if ((pi.Y > point.Y) != (pj.Y > point.Y) && point.X < ((pj.X - pi.X) * (point.Y - pi.Y) / (pj.Y - pi.Y)) + pi.X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }
}
