// Added to the production geometry (part 038) for the BTL writer (part 174), which calls these.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    public partial class PolygonN
    {
        /// <summary>A copy of the polygon (its points are immutable, so they are shared).</summary>
        public PolygonN(PolygonN polygon)
            : this(polygon.Points)
        {
        }

        public int NumberOfSides => Sides.Count();

        /// <summary>The index of the point that starts the longest side; the first of equal sides, -1 without points.</summary>
        public int iIndexStartOfLongestSide()
        {
            int longestIndex = -1;
            float longestLengthSq = float.MinValue;
            for (int index = 0; index < NumPoints; index++)
            {
                float lengthSq = _points[index].DistanceSq(_points[(index + 1) % NumPoints]);
                if (lengthSq > longestLengthSq)
                {
                    longestLengthSq = lengthSq;
                    longestIndex = index;
                }
            }

            return longestIndex;
        }

        /// <summary>The rectangle of the polygon's extents: left bottom, left top, right top, right bottom.</summary>
        public PolygonN BoundingBox()
        {
            return new PolygonN(new[] { new FPoint(Left(), Bottom()), new FPoint(Left(), Top()), new FPoint(Right(), Top()), new FPoint(Right(), Bottom()) });
        }

        /// <summary>A new polygon moved by the shifts.</summary>
        public PolygonN Translation(float xShift, float yShift)
        {
            return new PolygonN(_points.Select(point => point.Translation(xShift, yShift)));
        }

        /// <summary>
        /// The pieces of the segment that lie inside the polygon, in order along it; pieces that
        /// only run along the outline are left out.
        /// </summary>
        public List<LineSeg> GetIntersectLineSegments(LineSeg lineSegment)
        {
            return GetIntersectLineSegments(lineSegment, Tolerance.Distance);
        }

        /// <summary>The same, with pieces and crossings closer than the tolerance taken as one point.</summary>
        public List<LineSeg> GetIntersectLineSegments(LineSeg lineSegment, float proximityTolerance)
        {
            var pieces = new List<LineSeg>();
            if (lineSegment == null || NumPoints < 3)
            {
                return pieces;
            }

            FPoint start = lineSegment.StartPoint;
            FPoint end = lineSegment.EndPoint;
            var cuts = new List<double> { 0.0, 1.0 };
            foreach (LineSeg side in Sides)
            {
                double t;
                if (SegmentParameterAtCrossing(start, end, side.StartPoint, side.EndPoint, out t))
                {
                    cuts.Add(t);
                }
            }

            cuts.Sort();
            FPoint pieceStart = null;
            FPoint pieceEnd = null;
            for (int index = 0; index < cuts.Count - 1; index++)
            {
                FPoint from = PointAlong(start, end, cuts[index]);
                FPoint to = PointAlong(start, end, cuts[index + 1]);
                bool inside = from.Distance(to) > proximityTolerance && IsStrictlyInside(PointAlong(start, end, (cuts[index] + cuts[index + 1]) / 2.0), proximityTolerance);
                if (inside)
                {
                    pieceStart = pieceStart ?? from;
                    pieceEnd = to;
                }
                else if (pieceStart != null && from.Distance(to) > proximityTolerance)
                {
                    pieces.Add(new LineSeg(pieceStart, pieceEnd));
                    pieceStart = null;
                }
            }

            if (pieceStart != null)
            {
                pieces.Add(new LineSeg(pieceStart, pieceEnd));
            }

            return pieces;
        }

        /// <summary>Whether the segment runs along a side of the polygon for more than the tolerance.</summary>
        public bool IsLineSegmentOverlappingPolygonEdge(LineSeg lineSegment, float proximityTolerance)
        {
            foreach (LineSeg side in Sides)
            {
                float length = side.Length();
                if (length <= proximityTolerance)
                {
                    continue;
                }

                var line = new LineEq(side);
                if (line.Distance(lineSegment.StartPoint) > proximityTolerance || line.Distance(lineSegment.EndPoint) > proximityTolerance)
                {
                    continue;
                }

                float a = AlongSide(side, lineSegment.StartPoint, length);
                float b = AlongSide(side, lineSegment.EndPoint, length);
                if (Math.Min(Math.Max(a, b), length) - Math.Max(Math.Min(a, b), 0.0f) > proximityTolerance)
                {
                    return true;
                }
            }

            return false;
        }

        private static float AlongSide(LineSeg side, FPoint point, float length)
        {
            return (((point.X - side.StartPoint.X) * (side.EndPoint.X - side.StartPoint.X)) + ((point.Y - side.StartPoint.Y) * (side.EndPoint.Y - side.StartPoint.Y))) / length;
        }

        private static FPoint PointAlong(FPoint start, FPoint end, double t)
        {
            return new FPoint((float)(start.X + ((end.X - start.X) * t)), (float)(start.Y + ((end.Y - start.Y) * t)));
        }

        /// <summary>Where, as a fraction of p0-p1, it crosses the segment q0-q1, ends included; false when parallel or apart.</summary>
        private static bool SegmentParameterAtCrossing(FPoint p0, FPoint p1, FPoint q0, FPoint q1, out double t)
        {
            double rx = p1.X - p0.X, ry = p1.Y - p0.Y, sx = q1.X - q0.X, sy = q1.Y - q0.Y;
            double denominator = (rx * sy) - (ry * sx);
            t = 0.0;
            if (Math.Abs(denominator) < 1e-12)
            {
                return false;
            }

            double qx = q0.X - p0.X, qy = q0.Y - p0.Y;
            t = ((qx * sy) - (qy * sx)) / denominator;
            double u = ((qx * ry) - (qy * rx)) / denominator;
            const double slack = 1e-9;
            return t >= -slack && t <= 1.0 + slack && u >= -slack && u <= 1.0 + slack;
        }
    }
}
