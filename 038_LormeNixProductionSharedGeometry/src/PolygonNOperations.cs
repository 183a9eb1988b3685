using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// The polygon operations that the production writers call: bounds, containment, the sides'
    /// pieces, clean-up, and the clipping and offsetting, which the Clipper2 package does.
    /// </summary>
    public partial class PolygonN
    {
        // Decimal places that Clipper2 keeps of the coordinates.
        private const int ClipPrecision = 4;

        public PolygonN(FPoint point0, FPoint point1, FPoint point2, params FPoint[] points)
            : this(new[] { point0, point1, point2 }.Concat(points))
        {
        }

        public PolygonN(PolygonN polygon) : this(polygon._points)
        {
        }

        public PolygonN Translation(float xShift, float yShift)
        {
            return new PolygonN(_points.Select(p => p.Translation(xShift, yShift)));
        }

        public void CalcBounds(out float left, out float right, out float bottom, out float top)
        {
            left = Left();
            right = Right();
            bottom = Bottom();
            top = Top();
        }

        /// <summary>The axis-aligned rectangle around the points, clockwise from the lower left.</summary>
        public PolygonN BoundingBox()
        {
            return new PolygonN(new FPoint(Left(), Bottom()), new FPoint(Left(), Top()), new FPoint(Right(), Top()), new FPoint(Right(), Bottom()));
        }

        public int iIndexStartOfLongestSide()
        {
            int longest = 0;
            for (int i = 1; i < NumPoints; i++)
            {
                if (Side(i).Length() > Side(longest).Length())
                {
                    longest = i;
                }
            }

            return longest;
        }

        public int iIndexStartOfSideOppLongest()
        {
            return IndexStartOfOppositeSide(iIndexStartOfLongestSide());
        }

        public bool IsPointInside(FPoint pt, bool testBoundary)
        {
            return IsPointInside(pt, testBoundary, Tolerance.Distance);
        }

        /// <summary>Whether the point lies inside; one on the outline (within tol) counts only with testBoundary.</summary>
        public bool IsPointInside(FPoint pt, bool testBoundary, float tol)
        {
            if (IsPointOnBoundary(pt, tol))
            {
                return testBoundary;
            }

            return IsPointInside(pt, Points);
        }

        /// <summary>Whether the point lies inside the polygon of the points, by the even-odd rule.</summary>
        public static bool IsPointInside(FPoint pt, FPoint[] points)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                if ((points[i].Y > pt.Y) != (points[j].Y > pt.Y)
                    && pt.X < ((points[j].X - points[i].X) * (pt.Y - points[i].Y) / (points[j].Y - points[i].Y)) + points[i].X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        private bool IsPointOnBoundary(FPoint pt, float tol)
        {
            return Sides.Any(side => side.DistanceSq(pt) <= tol * tol);
        }

        /// <summary>Whether a corner of either polygon lies inside the other or on its outline.</summary>
        public bool IsAnyPointInsideOrTouching(PolygonN other)
        {
            return _points.Any(p => other.IsPointInside(p, true)) || other._points.Any(p => IsPointInside(p, true));
        }

        /// <summary>Whether the other polygon lies wholly within this one, its outline included.</summary>
        public bool CompletelyContains(PolygonN other)
        {
            return Area(Clipper.Difference(ToPaths(other), ToPaths(this), FillRule.NonZero, ClipPrecision)) <= Tolerance.Distance * Tolerance.Distance;
        }

        /// <summary>Whether the two polygons share some area.</summary>
        public bool Intersect(PolygonN other)
        {
            return Area(Clipper.Intersect(ToPaths(this), ToPaths(other), FillRule.NonZero, ClipPrecision)) > Tolerance.Distance * Tolerance.Distance;
        }

        /// <summary>The part of this polygon inside the other; an empty polygon where they share none.</summary>
        public PolygonN ClipConvexToConvex(PolygonN polygon)
        {
            return GenericClip(this, polygon).Cast<PolygonN>().FirstOrDefault() ?? new PolygonN();
        }

        /// <summary>The intersection of the two polygons, as one polygon for each separate piece.</summary>
        public static ArrayList GenericClip(PolygonN p1, PolygonN p2)
        {
            return ToPolygons(Clipper.Intersect(ToPaths(p1), ToPaths(p2), FillRule.NonZero, ClipPrecision));
        }

        /// <summary>The union of the two polygons: one polygon for each separate piece, and one for each hole.</summary>
        public static ArrayList operator +(PolygonN p1, PolygonN p2)
        {
            return ToPolygons(Clipper.Union(ToPaths(p1), ToPaths(p2), FillRule.NonZero, ClipPrecision));
        }

        /// <summary>What is left of p1 where p2 is taken away, as one polygon for each separate piece.</summary>
        public static ArrayList operator -(PolygonN p1, PolygonN p2)
        {
            return ToPolygons(Clipper.Difference(ToPaths(p1), ToPaths(p2), FillRule.NonZero, ClipPrecision));
        }

        /// <summary>
        /// Moves every side outward by the distance (inward where it is negative), the corners kept
        /// sharp; false, with a copy, where that leaves no single polygon.
        /// </summary>
        public bool Inflate(float dist, out PolygonN alteredPoly)
        {
            ArrayList result = ToPolygons(Clipper.InflatePaths(ToPaths(this), dist, JoinType.Miter, EndType.Polygon, 1000.0, ClipPrecision));
            alteredPoly = result.Count == 1 ? (PolygonN)result[0] : new PolygonN(this);
            return result.Count == 1;
        }

        /// <summary>As Inflate, for a positive distance only: a zero or negative one expands nothing.</summary>
        public bool Expand(float dist, out PolygonN expandedPoly)
        {
            expandedPoly = null;
            return dist > 0 && Inflate(dist, out expandedPoly);
        }

        /// <summary>Moves the side that matches the segment toward the inside by the distance (outward where it is negative).</summary>
        public void ShiftEdge(LineSeg side, float dist)
        {
            for (int i = 0; i < NumPoints; i++)
            {
                LineSeg own = Side(i);
                if (own.EquivalentSegment(side, Tolerance.Distance))
                {
                    FPoint direction = own[1] - own[0];
                    float length = own.Length();
                    FPoint inward = new FPoint(-direction.Y / length, direction.X / length) * (IsClockwise() ? -dist : dist);
                    _points[i] = _points[i] + inward;
                    _points[(i + 1) % NumPoints] = _points[(i + 1) % NumPoints] + inward;
                    return;
                }
            }
        }

        /// <summary>Turns the order of the points around.</summary>
        public void Reverse()
        {
            _points.Reverse();
        }

        /// <summary>Whether the polygons have the same number of points and each point of one is a point of the other (within the tolerance).</summary>
        public bool Equals(PolygonN poly, float tol)
        {
            return poly != null && poly.NumPoints == NumPoints && _points.All(p => poly._points.Any(q => q.Equal(p, tol)));
        }

        /// <summary>The polygon without points that repeat the one before them (within the tolerance).</summary>
        public PolygonN RemovedDuplicatePoints(float fTol)
        {
            var points = new List<FPoint>();
            foreach (FPoint point in _points)
            {
                if (points.Count == 0 || !points[points.Count - 1].Equal(point, fTol))
                {
                    points.Add(point);
                }
            }

            while (points.Count > 1 && points[0].Equal(points[points.Count - 1], fTol))
            {
                points.RemoveAt(points.Count - 1);
            }

            return new PolygonN(points);
        }

        /// <summary>The polygon without the points that lie on the line between their neighbours (within the tolerance).</summary>
        public PolygonN RemoveCollinearPoints(float fTol)
        {
            var points = new List<FPoint>(_points);
            bool removed = true;
            while (removed && points.Count > 3)
            {
                removed = false;
                for (int i = 0; i < points.Count; i++)
                {
                    FPoint before = points[(i + points.Count - 1) % points.Count];
                    FPoint after = points[(i + 1) % points.Count];
                    if (LineSeg.DistanceSq(before, after, points[i]) <= fTol * fTol)
                    {
                        points.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }

            return new PolygonN(points);
        }

        public PolygonN CleanUp(float fTol)
        {
            return RemovedDuplicatePoints(fTol).RemoveCollinearPoints(fTol);
        }

        /// <summary>Whether both ends of the segment lie on one side of the polygon.</summary>
        public bool IsLineSegmentContainedOnPolygonEdge(LineSeg lineSeg)
        {
            return Sides.Any(side => side.PointOn(lineSeg[0], Tolerance.Distance) && side.PointOn(lineSeg[1], Tolerance.Distance));
        }

        /// <summary>Whether the segment touches or crosses the outline, or lies inside.</summary>
        public bool IsLineIntersectingOrInside(LineSeg seg)
        {
            return IsPointInside(seg[0], true) || IsPointInside(seg[1], true) || Sides.Any(side => side.Intersect(seg, out FPoint _));
        }

        /// <summary>Whether the line passes through the polygon: there are corners on both sides of it.</summary>
        public bool IsLineIntersecting(LineEq line)
        {
            return _points.Any(p => line.Evaluate(p) > Tolerance.Distance) && _points.Any(p => line.Evaluate(p) < -Tolerance.Distance);
        }

        /// <summary>Where the line crosses the sides, each point once.</summary>
        public List<FPoint> GetIntersectPoints(LineEq line, float tol)
        {
            var result = new List<FPoint>();
            foreach (LineSeg side in Sides)
            {
                if (side.Intersect(line, tol, out FPoint point) && !result.Any(p => p.Equal(point, tol)))
                {
                    result.Add(point);
                }
            }

            return result;
        }

        /// <summary>The pieces of the segment that lie inside the polygon or on its outline.</summary>
        public List<LineSeg> GetIntersectLineSegments(LineSeg seg, float tol)
        {
            var cuts = new List<FPoint> { seg[0], seg[1] };
            foreach (LineSeg side in Sides)
            {
                if (side.Intersect(seg, out FPoint point))
                {
                    cuts.Add(point);
                }

                cuts.AddRange(new[] { side[0], side[1] }.Where(p => seg.PointOn(p, tol)));
            }

            var ordered = cuts.OrderBy(p => p.Distance(seg[0])).ToList();
            var result = new List<LineSeg>();
            for (int i = 0; i + 1 < ordered.Count; i++)
            {
                if (ordered[i].Distance(ordered[i + 1]) > tol && IsPointInside(new LineSeg(ordered[i], ordered[i + 1]).MidPoint, true, tol))
                {
                    result.Add(new LineSeg(ordered[i], ordered[i + 1]));
                }
            }

            return result;
        }

        /// <summary>The pieces of the segment that run along a side of the polygon.</summary>
        public List<LineSeg> GetBoundaryOverlapSegments(LineSeg seg, float tol)
        {
            var result = new List<LineSeg>();
            foreach (LineSeg side in Sides)
            {
                if (side.Overlap(seg, tol, out LineSeg overlap) && overlap.Length() > tol)
                {
                    result.Add(overlap);
                }
            }

            return result;
        }

        /// <summary>Joins segments that meet end to end into the polygon of their points; unjoined ones are left out.</summary>
        public static PolygonN LineSegArrayToPolygonN(LineSegArray segs)
        {
            var polygon = new PolygonN();
            if (segs.Count == 0)
            {
                return polygon;
            }

            var left = new List<LineSeg>(segs.Skip(1));
            polygon.AddPoint(segs[0][0]);
            FPoint end = segs[0][1];
            while (!end.Equal(polygon[0], Tolerance.Distance))
            {
                polygon.AddPoint(end);
                LineSeg next = left.FirstOrDefault(s => s[0].Equal(end, Tolerance.Distance) || s[1].Equal(end, Tolerance.Distance));
                if (next == null)
                {
                    break;
                }

                left.Remove(next);
                end = next[0].Equal(end, Tolerance.Distance) ? next[1] : next[0];
            }

            return polygon;
        }

        private static PathsD ToPaths(PolygonN polygon)
        {
            var path = new PathD();
            foreach (FPoint point in polygon._points)
            {
                path.Add(new PointD(point.X, point.Y));
            }

            return new PathsD { path };
        }

        private static ArrayList ToPolygons(PathsD paths)
        {
            var polygons = new ArrayList();
            foreach (PathD path in paths.Where(p => p.Count >= 3))
            {
                polygons.Add(new PolygonN(path.Select(p => new FPoint((float)p.x, (float)p.y))));
            }

            return polygons;
        }

        private static double Area(PathsD paths)
        {
            return Math.Abs(Clipper.Area(paths));
        }
    }

    /// <summary>Polygons and lines from the drivers' records and points.</summary>
    public static class PolygonNExtensions
    {
        /// <summary>The polygon through the points, in their order.</summary>
        public static PolygonN ToPolygon(this IEnumerable<Point2> points)
        {
            return new PolygonN(points.Select(p => new FPoint((float)p.X, (float)p.Y)));
        }

        /// <summary>Whether the point lies on the line, within the tolerance.</summary>
        public static bool IsPointOn(this LineEq line, FPoint point, float tolerance)
        {
            return line.Distance(point) <= tolerance;
        }
    }
}
