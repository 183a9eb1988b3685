using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// The polygon tests, clipping and offsetting that the CDT and WUP writers (parts 176, 177)
    /// call; the sibling polygon of part 133 holds them under the same names. Clipping and
    /// offsetting hand on to the Clipper2 package.
    /// </summary>
    public partial class PolygonN
    {
        private const int ClipDecimalPlaces = 4;

        public PolygonN(params FPoint[] points)
            : this((IEnumerable<FPoint>)points)
        {
        }

        /// <summary>The rectangle's corners, clockwise from its bottom left.</summary>
        public PolygonN(FRect rect)
            : this(new FPoint(rect.Left, rect.Bottom), new FPoint(rect.Left, rect.Top), new FPoint(rect.Right, rect.Top), new FPoint(rect.Right, rect.Bottom))
        {
        }

        /// <summary>The extents of the points; all 0 for an empty polygon.</summary>
        public void CalcBounds(out float minX, out float maxX, out float minY, out float maxY)
        {
            minX = Left();
            maxX = Right();
            minY = Bottom();
            maxY = Top();
        }

        /// <summary>The start index of the side opposite the longest side.</summary>
        public int iIndexStartOfSideOppLongest()
        {
            return IndexStartOfOppositeSide(iIndexStartOfLongestSide());
        }

        /// <summary>Reverses the points where they do not already run counter-clockwise; returns this polygon.</summary>
        public PolygonN MakeCounterClockwise(double tolerance = 0.0)
        {
            MakeClockwiseOrAntiClockwise(false);
            return this;
        }

        /// <summary>Whether the point lies inside the polygon or on its outline.</summary>
        public bool IsPointInside(FPoint point)
        {
            return IsPointInside(point, Points);
        }

        /// <summary>Whether the point lies inside the closed outline of the points or on it.</summary>
        public static bool IsPointInside(FPoint point, FPoint[] points)
        {
            float tolerance = (float)Tolerance.Distance;
            for (int i = 0; i < points.Length; i++)
            {
                if (LineSeg.DistanceSq(points[i], points[(i + 1) % points.Length], point) <= tolerance * tolerance)
                {
                    return true;
                }
            }

            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                if ((points[i].Y > point.Y) != (points[j].Y > point.Y)
                    && point.X < ((points[j].X - points[i].X) * (point.Y - points[i].Y) / (points[j].Y - points[i].Y)) + points[i].X)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        /// <summary>Whether the segment touches or crosses a side.</summary>
        public bool IsLineIntersecting(LineSeg seg)
        {
            return Sides.Any(side => side.Intersect(seg, out FPoint _));
        }

        /// <summary>Whether the endless line touches or crosses a side.</summary>
        public bool IsLineIntersecting(LineEq line)
        {
            return Sides.Any(side => side.Intersect(line));
        }

        /// <summary>Whether the segment touches or crosses a side, or lies inside.</summary>
        public bool IsLineIntersectingOrInside(LineSeg seg)
        {
            return IsLineIntersecting(seg) || IsPointInside(seg.StartPoint) || IsPointInside(seg.EndPoint);
        }

        /// <summary>Whether the segment lies along one side.</summary>
        public bool IsLineSegmentContainedOnPolygonEdge(LineSeg seg)
        {
            float tolerance = (float)Tolerance.Distance;
            return Sides.Any(side => side.DistanceSq(seg.StartPoint) <= tolerance * tolerance && side.DistanceSq(seg.EndPoint) <= tolerance * tolerance);
        }

        /// <summary>Whether any point of the other polygon lies inside this one or on its outline.</summary>
        public bool IsAnyPointInsideOrTouching(PolygonN other)
        {
            return other.Points.Any(IsPointInside);
        }

        /// <summary>Whether the other polygon lies wholly inside this one (its outline may touch).</summary>
        public bool CompletelyContains(PolygonN other)
        {
            return other.NumPoints > 0 && other.Points.All(IsPointInside) && Math.Abs(Area(Clip(ClipType.Difference, other, this))) <= Tolerance.Distance * Tolerance.Distance;
        }

        /// <summary>Whether the two polygons share some area.</summary>
        public bool Overlaps(PolygonN other)
        {
            return Area(Clip(ClipType.Intersection, this, other)) > Tolerance.Distance * Tolerance.Distance;
        }

        /// <summary>Whether the two polygons share some area or touch.</summary>
        public bool Intersect(PolygonN other)
        {
            return Overlaps(other) || IsAnyPointInsideOrTouching(other) || other.IsAnyPointInsideOrTouching(this) || Sides.Any(other.IsLineIntersecting);
        }

        /// <summary>The common area of two convex polygons (the first piece where clipping gives several).</summary>
        public PolygonN ClipConvexToConvex(PolygonN polygon)
        {
            return ToPolygons(Clip(ClipType.Intersection, this, polygon)).FirstOrDefault() ?? new PolygonN();
        }

        /// <summary>The outline grown (or, for a negative distance, shrunk) by the distance, with mitred corners.</summary>
        public bool Inflate(float dist, out PolygonN alteredPoly)
        {
            PathsD paths = Clipper.InflatePaths(new PathsD { ToPath(this) }, dist, JoinType.Miter, EndType.Polygon, 2.0, ClipDecimalPlaces);
            alteredPoly = ToPolygons(paths).FirstOrDefault();
            if (alteredPoly == null)
            {
                alteredPoly = new PolygonN(this);
                return false;
            }

            return true;
        }

        /// <summary>A copy without points that repeat the point before them.</summary>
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

            if (points.Count > 1 && points[0].Equal(points[points.Count - 1], fTol))
            {
                points.RemoveAt(points.Count - 1);
            }

            return new PolygonN(points);
        }

        /// <summary>A copy without points that lie on the line between their neighbours.</summary>
        public PolygonN RemoveCollinearPoints(float fTol, bool inSequenceOnly = false)
        {
            var points = new List<FPoint>(RemovedDuplicatePoints(fTol).Points);
            for (int i = 0; points.Count > 3 && i < points.Count;)
            {
                FPoint previous = points[(i + points.Count - 1) % points.Count];
                FPoint next = points[(i + 1) % points.Count];
                if (LineSeg.DistanceSq(previous, next, points[i]) <= fTol * fTol)
                {
                    points.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            return new PolygonN(points);
        }

        /// <summary>Whether both polygons have the same points in the same order, within the tolerance.</summary>
        public bool Equals(PolygonN other, float tolerance)
        {
            return other != null && other.NumPoints == NumPoints && _points.Zip(other._points, (a, b) => a.Equal(b, tolerance)).All(equal => equal);
        }

        /// <summary>The union of the two polygons: a list of PolygonN.</summary>
        public static ArrayList operator +(PolygonN p1, PolygonN p2)
        {
            return new ArrayList(ToPolygons(Clip(ClipType.Union, p1, p2)));
        }

        /// <summary>What is left of p1 with p2 taken away: a list of PolygonN, possibly several.</summary>
        public static ArrayList operator -(PolygonN p1, PolygonN p2)
        {
            return new ArrayList(ToPolygons(Clip(ClipType.Difference, p1, p2)));
        }

        /// <summary>Whether the point lies inside; one on the outline (within the tolerance) counts only with testBoundary.</summary>
        public bool IsPointInside(FPoint pt, bool testBoundary)
        {
            return IsPointInside(pt, testBoundary, Tolerance.Distance);
        }

        public bool IsPointInside(FPoint pt, bool testBoundary, float tol)
        {
            return IsStrictlyInside(pt, tol) || (testBoundary && Sides.Any(side => side.DistanceSq(pt) <= tol * tol));
        }

        /// <summary>The intersection of the two polygons: a list of PolygonN, one for each separate piece.</summary>
        public static ArrayList GenericClip(PolygonN p1, PolygonN p2)
        {
            return new ArrayList(ToPolygons(Clip(ClipType.Intersection, p1, p2)));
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

        public PolygonN CleanUp(float fTol)
        {
            return RemovedDuplicatePoints(fTol).RemoveCollinearPoints(fTol);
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

        private static PathsD Clip(ClipType clipType, PolygonN subject, PolygonN clip)
        {
            return Clipper.BooleanOp(clipType, new PathsD { ToPath(subject) }, new PathsD { ToPath(clip) }, FillRule.NonZero, ClipDecimalPlaces);
        }

        private static double Area(PathsD paths)
        {
            return Math.Abs(Clipper.Area(paths));
        }

        private static PathD ToPath(PolygonN polygon)
        {
            return new PathD(polygon._points.Select(p => new PointD(p.X, p.Y)));
        }

        private static List<PolygonN> ToPolygons(PathsD paths)
        {
            return paths.Select(path => new PolygonN(path.Select(p => new FPoint((float)p.x, (float)p.y)))).ToList();
        }
    }
}
