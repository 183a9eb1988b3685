/*
 * Static helpers for polygons held as Polygon2D point lists. They cover vertex lookup and cleanup,
 * orientation and signed area, point and segment containment, overlap and clipping, rotation,
 * centroid, splitting off triangles, text conversion and a convex hull. Most methods treat the
 * edge from the last vertex back to vertex 0 as closing the ring, either by wrapping the index or
 * by appending polygon[0] to a local copy. Many methods change the Polygon2D passed in (removals,
 * reordering, rotation), while the point-in-polygon tests first clean a local copy with
 * RemoveNearbyPoints. The larger routines are built from smaller ones: Overlaps from bounding
 * boxes, IsLineSeg2DInside and segment intersection; iIntersectPolygons from ClipPolygonOnLine;
 * ConvexHull from ArrangePoints, SortPointsOnRightMostVerticalLine and the two Graham scan steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Units;
using LormeNix.Geometry.Polygons;

namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Has no fields, so every result depends only on the arguments and the Tolerance constants.
    /// </summary>
    public static class Polygon2DUtils
    {
        /// <summary>
        /// Returns the index of the vertex nearest to Point among those that Point2DUtils.AreSame
        /// accepts within Tolerance, or -1 if none is accepted. The scan runs from the last index
        /// down and replaces the best only on a strictly smaller distance, so when two vertices are
        /// equally near, the higher index wins.
        /// </summary>
        public static int Contains(Polygon2D polygon, Point2D Point, float Tolerance)
        {
            int ret = -1;
            float distance = float.MaxValue;

            // Must iterate through the whole list and find lowest value in case of two duplicate vertices
            for (int i = polygon.Count - 1; i >= 0; --i)
            {
                if (Point2DUtils.AreSame(Point, polygon[i], Tolerance))
                {
                    float distTmp = Point2DUtils.DistanceTo(Point, polygon[i]);
                    if (distTmp < distance)
                    {
                        ret = i;
                        distance = distTmp;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Same as the two-argument overload, using Tolerance.Point5mm as the distance tolerance.
        /// </summary>
        public static int RemoveNearbyPoints(Polygon2D polygons)
        {
            return RemoveNearbyPoints(polygons, Tolerance.Point5mm);
        }

        /// <summary>
        /// Removes in place each vertex that AreSame judges equal to its predecessor, then the last
        /// vertex if it matches vertex 0, and returns how many were removed. Each vertex is
        /// compared with the current neighbour rather than an anchor, so a chain of points each
        /// within the tolerance of the next collapses to its first point even when the ends of the
        /// chain are further apart.
        /// </summary>
        public static int RemoveNearbyPoints(Polygon2D polygons, float DistanceTolerance)
        {
            int ret = 0;
            // Walking from the end keeps the indices of unvisited vertices valid after
            // RemoveAt(i). Example with [A, A', B], where A' lies within the tolerance of A: i=2
            // compares B with A' and keeps B; i=1 compares A' with A and removes A', giving [A, B]
            // and a return of 1.
            for (int i = polygons.Count - 1; i > 0; --i)
            {
                if (Point2DUtils.AreSame(polygons[i], polygons[i - 1], DistanceTolerance))
                {
                    ret++;
                    polygons.RemoveAt(i);
                }
            }

            // Handles the closing edge. A ring stored with its first point repeated at the end
            // loses that repeat here. The Count > 1 guard stops a single remaining point from
            // being compared with itself and removed.
            if (polygons.Count > 1 && Point2DUtils.AreSame(polygons[0], polygons[polygons.Count - 1], DistanceTolerance))
            {
                ret++;
                polygons.RemoveAt(polygons.Count - 1);
            }

            return ret;
        }

        /// <summary>
        /// Both variants return true only for Clockwise. The first uses the three-vertex turn test
        /// in GetPolygonOrientation, the Ex variant uses the sign of the whole signed area.
        /// </summary>
        public static bool IsPolygonClockwise(Polygon2D polygon)
        {
            return GetPolygonOrientation(polygon) == PolygonOrientation.Clockwise;
        }
        public static bool IsPolygonClockwiseEx(Polygon2D polygon)
        {
            return GetPolygonOrientationEx(polygon) == PolygonOrientation.Clockwise;
        }

        /// <summary>
        /// Two nulls count as equal and one null as different. Otherwise the counts must match and
        /// the vertices must match pairwise in the same order, so the same ring starting at another
        /// vertex is reported as different (see AreEqualStartVertexIndependent).
        /// </summary>
        public static bool AreSame(Polygon2D poly1, Polygon2D poly2)
        {
            if ((poly1 == null) && (poly2 == null))
                return true;
            else if ((poly1 == null) || (poly2 == null))
                return false;
            else if (poly1.Count != poly2.Count)
                return false;

            for (int iLoop = 0; iLoop < poly1.Count; iLoop++)
            {
                if (!Point2DUtils.AreSame(poly1[iLoop], poly2[iLoop]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Orientation is taken only from the first three vertices: CounterClockwise when
        /// polygon[2] is left of the vector from polygon[0] to polygon[1], else Clockwise. Fewer
        /// than three vertices also gives Clockwise.
        /// </summary>
        public static PolygonOrientation GetPolygonOrientation(Polygon2D polygon)
        {
            PolygonOrientation Orientation = PolygonOrientation.Clockwise;
            if (polygon.Count >= 3)
            {
                if (Point2DUtils.IsToLeftOfVector(polygon[2], polygon[0], polygon[1]))
                    Orientation = PolygonOrientation.CounterClockwise;
            }

            return Orientation;
        }
        /// <summary>
        /// Signed area greater than zero means Clockwise. A zero area, as for fewer than three
        /// distinct points or a collinear ring, falls into the CounterClockwise branch.
        /// </summary>
        public static PolygonOrientation GetPolygonOrientationEx(Polygon2D polygon)
        {
            if (!(GetPolygonAreaSigned(polygon) > 0.0f))
                return PolygonOrientation.CounterClockwise;

            return PolygonOrientation.Clockwise;
        }

        /// <summary>
        /// Returns true as soon as any one test finds contact: an edge of one polygon lying inside
        /// the other, edges properly crossing, or, when includeSideOverlap is set, shared collinear
        /// stretches whose relative direction meets the orientation rule below. Disjoint bounding
        /// boxes give false without testing any edges.
        /// </summary>
        public static bool Overlaps(Polygon2D first, Polygon2D other, bool includeSideOverlap)
        {
            Rect2D rectExtFirst;
            Rect2D rectExtOther;

            rectExtFirst = GetBoundingBox(first);
            rectExtOther = GetBoundingBox(other);

            if (!Rect2DExtensions.Overlaps(rectExtFirst, rectExtOther))
                return false;

            bool bFirstPolygonClockwise;
            bool bOtherPolygonClockwise;

            // The orientation of each polygon is computed once here because only the side-overlap
            // rule needs it.
            bFirstPolygonClockwise = IsPolygonClockwise(first);
            bOtherPolygonClockwise = IsPolygonClockwise(other);

            // check if other polygon is entirely inside the first one
            bool bCheckOtherInsideFirst;

            bCheckOtherInsideFirst = true;

            // The outer loop tests first's edges against other, and the inner loop pairs each with
            // every edge of other.
            foreach (LineSeg2D segOuter in first.ClosedSegments)
            {
                // An edge of first that lies strictly inside other, touching none of its edges, is
                // enough to report overlap.
                if (IsLineSeg2DInside(other, segOuter))
                    return true;

                // On the first outer pass only, each edge of other is also tested for lying inside
                // first. This catches other lying wholly within first, where no edges cross.
                foreach (LineSeg2D segInner in other.ClosedSegments)
                {
                    // check if first polygon is entirely inside the other one
                    if (bCheckOtherInsideFirst && IsLineSeg2DInside(first, segInner))
                        return true;

                    Point2D PtIntersect;

                    // A true crossing of any edge pair means the outlines overlap.
                    if (LineSeg2DUtils.Intersect(segOuter, segInner, out PtIntersect, true))
                        return true;

                    // Edges lying along each other do not count as crossings, so a shared side
                    // needs its own test.
                    if (includeSideOverlap && LineSeg2DUtils.Overlap(segOuter, segInner))
                    {
                        int iRelativeSign;
                        iRelativeSign = LineSeg2DUtils.RelativeSign(segInner, segOuter[0], segOuter[1]);

                        // When both polygons run the same way, a positive relative sign counts as
                        // overlap. When they run opposite ways, a negative sign counts. This lets
                        // the same rule apply however each polygon's vertices are ordered.
                        if (((bFirstPolygonClockwise == bOtherPolygonClockwise) && (iRelativeSign > 0)) || ((bFirstPolygonClockwise != bOtherPolygonClockwise) && (iRelativeSign < 0)))
                            return true;
                    }
                }
                // After the first outer pass every edge of other has been tested once against
                // first, so the test is turned off.
                bCheckOtherInsideFirst = false;
            }

            return false;
        }
        
        /// <summary>
        /// Returns the vertex with the largest Y. On ties the first one found is kept, and an empty
        /// polygon returns a default-constructed Point2D.
        /// </summary>
        public static Point2D HighestPoint(Polygon2D poly)
        {
            Point2D Top = new Point2D();
            float highest = float.MinValue;
            foreach (var item in poly)
            {
                if (item.Y > highest)
                {
                    highest = item.Y;
                    Top = item;
                }
            }
            return Top;
        }
        /// <summary>
        /// Returns the vertex with the smallest Y. Ties keep the first one found, and an empty
        /// polygon returns a default Point2D.
        /// </summary>
        public static Point2D LowestPoint(Polygon2D poly)
        {
            Point2D Bottom = new Point2D();
            float lowest = float.MaxValue;
            foreach (var item in poly)
            {
                if (item.Y < lowest)
                {
                    lowest = item.Y;
                    Bottom = item;
                }
            }
            return Bottom;
        }
        /// <summary>
        /// Returns the vertex with the smallest X. Ties keep the first one found, and an empty
        /// polygon returns a default Point2D.
        /// </summary>
        public static Point2D LeftMostPoint(Polygon2D poly)
        {
            Point2D Left = new Point2D();
            float left = float.MaxValue;
            foreach (var item in poly)
            {
                if (item.X < left)
                {
                    left = item.X;
                    Left = item;
                }
            }
            return Left;
        }
        /// <summary>
        /// Returns the vertex with the largest X. Ties keep the first one found, and an empty
        /// polygon returns a default Point2D.
        /// </summary>
        public static Point2D RightMostPoint(Polygon2D poly)
        {
            Point2D Right = new Point2D();
            float right = float.MinValue;
            foreach (var item in poly)
            {
                if (item.X > right)
                {
                    right = item.X;
                    Right = item;
                }
            }
            return Right;
        }

        /// <summary>
        /// True only when seg crosses no edge in poly.Segments and both of its endpoints are
        /// strictly inside poly. A crossing makes the result false even if most of the segment is
        /// inside.
        /// </summary>
        public static bool IsLineSeg2DInside(Polygon2D poly, LineSeg2D seg)
        {
            bool bRes = false;
            // find if the seg is crossing any of the segment
            foreach (LineSeg2D polySeg in poly.Segments)
            {
                Point2D PtIntersect;
                if (LineSeg2DUtils.Intersect(seg, polySeg, out PtIntersect, true))
                {
                    bRes = true;
                    break;
                }
            }

            if (!bRes)
            { // if the segment is fully inside then return true
                // IsPointInsidePolygon returns false for points on the boundary within
                // Tolerance.Distance, so a segment that merely starts on an edge is not counted as
                // inside.
                bRes = IsPointInsidePolygon(seg.point1, poly) && IsPointInsidePolygon(seg.point2, poly);
            }
            else
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Gives the unsigned area; see GetPolygonAreaSigned for how it is computed.
        /// </summary>
        public static float CalcArea(Polygon2D PointArray)
        {
            return GetPolygonArea(PointArray);
        }

        /// <summary>
        /// Reverses the vertex order in place, using a copy as the source so that no slot is
        /// overwritten before it has been read. Example: [A, B, C] becomes [C, B, A].
        /// </summary>
        public static void RevertPolygon(Polygon2D currentPolygon)
        {
            Polygon2D NewList = new Polygon2D();
            NewList.Copy(currentPolygon);

            for (int iLoop = NewList.Count - 1; iLoop >= 0; iLoop--)
            {
                currentPolygon[iLoop] = NewList[NewList.Count - iLoop - 1];
            }
        }

        // Reorder the points.  Put the specified point at the start
        public static bool ReorderPolygonPoints(Polygon2D currentPolygon, Point2D FirstPoint)
        {
            return ReorderPolygonPoints(currentPolygon, FirstPoint, Tolerance.Onemm);
        }
        /// <summary>
        /// Rotates the vertex list so that the vertex Contains picks for FirstPoint comes first,
        /// keeping the cyclic order. Example: with [A, B, C, D] and FirstPoint near C (index 2), B
        /// and then A are removed and prepended to List, leaving [C, D], and adding [A, B] gives
        /// [C, D, A, B]. Returns false and leaves the polygon unchanged when no vertex matches.
        /// </summary>
        public static bool ReorderPolygonPoints(Polygon2D currentPolygon, Point2D FirstPoint, float Tolerance)
        {
            int index = Contains(currentPolygon, FirstPoint, Tolerance);
            if (index == -1)
                return false;

            Polygon2D List = new Polygon2D();
            // Starts just before the match, so the matched vertex itself stays at the front of
            // currentPolygon.
            index--;
            for (; index >= 0; index--)
            {
                List.Insert(0, currentPolygon[index]);
                currentPolygon.RemoveAt(index);
            }
            currentPolygon.AddRange(List);
            return true;
        }

        /// <summary>
        /// Extension method that rotates every vertex in place by Angle radians about CenterPoint.
        /// Each point is shifted so the centre is at the origin, rotated with the usual cos/sin
        /// matrix, and shifted back. With Y up, a positive angle turns counterclockwise.
        /// </summary>
        public static void RotatePolygonAboutPoint(this Polygon2D currentPolygon, Point2D CenterPoint, float Angle)
        {
            // Rotate polygon about point
            float cosAngle = (float)Math.Cos(Angle);
            float sinAngle = (float)Math.Sin(Angle);

            float fx;
            float fy;

            for (int i = 0; i < currentPolygon.Count; ++i)
            {
                fx = currentPolygon[i].x;
                fy = currentPolygon[i].y;
                fx -= CenterPoint.x;
                fy -= CenterPoint.y;
                currentPolygon[i] = new Point2D(CenterPoint.x + (fx * cosAngle) - (fy * sinAngle), CenterPoint.y + (fx * sinAngle) + (fy * cosAngle));
            }
        }

        /// <summary>
        /// Rotates in place about the origin by Angle radians. An angle within Tolerance.SmallAngle
        /// of zero leaves the polygon untouched.
        /// </summary>
        public static void RotatePolygon(Polygon2D currentPolygon, float Angle)
        {
            if (Tolerance.IsNearZero(Angle, Tolerance.SmallAngle))
            {
                return;
            }

            // Near a quarter turn or three quarter turn, the coordinates are swapped and negated
            // directly rather than multiplied by rounded sines and cosines. Example: (1, 0)
            // becomes (0, 1) at pi/2 and (0, -1) at 3pi/2. Other angles take the general branch.
            if (Math.Abs(Angle - (float)(Math.PI / 2.0f)) < Tolerance.SmallAngle)
            {
                for (int k = currentPolygon.Count - 1; k >= 0; --k)
                    currentPolygon[k] = new Point2D(-currentPolygon[k].y, currentPolygon[k].x);
            }
            else if (Math.Abs(Angle - (float)(3 * Math.PI / 2.0f)) < Tolerance.SmallAngle)
            {
                for (int k = currentPolygon.Count - 1; k >= 0; --k)
                    currentPolygon[k] = new Point2D(currentPolygon[k].y, -currentPolygon[k].x);
            }
            else
            {
                float c = (float)Math.Cos(Angle);
                float s = (float)Math.Sin(Angle);

                for (int k = currentPolygon.Count - 1; k >= 0; --k)
                    currentPolygon[k] = new Point2D(currentPolygon[k].x * c - currentPolygon[k].y * s, currentPolygon[k].x * s + currentPolygon[k].y * c);
            }
        }

        public static bool IsPointInPolygon(Point2D Point, Polygon2D currentPolygon)
        {
            return IsPointInPolygon(Point, currentPolygon, 0.0f);
        }

        /// <summary>
        /// Boundary points within tolerance count as inside. Otherwise the point must lie on the
        /// interior side of every edge, which matches the interior only for a convex polygon.
        /// </summary>
        public static bool IsPointInPolygon(Point2D Point, Polygon2D currentPolygon, float tolerance)
        {
            if (IsPointOnPolygonSegment(Point, currentPolygon, tolerance))
                return true;

            bool isLeft;
            bool isInside = true;

            Polygon2D polygon = new Polygon2D();
            polygon.Copy(currentPolygon);
            // Works on a copy cleaned with the much larger ExtraLargeDistance, so close vertices
            // cannot produce near-zero-length edges with unreliable sides. The caller's polygon is
            // not changed.
            RemoveNearbyPoints(polygon, Tolerance.ExtraLargeDistance);

            if (polygon.Count < 2)
                return false;

            // Repeating the first vertex closes the ring so the loop can use polygon[i + 1] for
            // every edge.
            polygon.Add(polygon[0]);

            PolygonOrientation orientation = GetPolygonOrientation(polygon);
            // The loop stops at the first edge that puts the point on the wrong side. For a
            // clockwise ring the interior is to the right of each edge, so the point must not be
            // left of any edge; for a counterclockwise ring it must be left of every edge.
            for (int i = 0; ((i < polygon.Count - 1) && isInside); ++i)
            {
                isLeft = Point2DUtils.IsPointToLeftOfVector(Point, polygon[i], polygon[i + 1]);
                isInside = (
                                ((orientation == PolygonOrientation.Clockwise) && !isLeft)
                                ||
                                ((orientation == PolygonOrientation.CounterClockwise) && isLeft)
                           );
            }

            return isInside;
        }

        public static bool IsPointInsidePolygon(Point2D Point, Polygon2D currentPolygon)
        {
            // The default tolerance here is Tolerance.Distance, unlike the 0 used by
            // IsPointInPolygon.
            return IsPointInsidePolygon(Point, currentPolygon, Tolerance.Distance);
        }

        /// <summary>
        /// Same convex side test as IsPointInPolygon, except that a point on the boundary within
        /// tolerance gives false. This is the strict inside test that IsLineSeg2DInside depends on.
        /// </summary>
        public static bool IsPointInsidePolygon(Point2D Point, Polygon2D currentPolygon, float tolerance)
        {
            if (IsPointOnPolygonSegment(Point, currentPolygon, tolerance))
                return false;

            bool isLeft;
            bool isInside = true;
            Polygon2D polygon = new Polygon2D();

            polygon.Copy(currentPolygon);
            RemoveNearbyPoints(polygon, Tolerance.ExtraLargeDistance);
            polygon.Add(polygon[0]);

            PolygonOrientation orientation = GetPolygonOrientation(polygon);
            for (int i = 0; ((i < polygon.Count - 1) && isInside); ++i)
            {
                isLeft = Point2DUtils.IsPointToLeftOfVector(Point, polygon[i], polygon[i + 1]);
                isInside = (
                                ((orientation == PolygonOrientation.Clockwise) && !isLeft)
                                ||
                                ((orientation == PolygonOrientation.CounterClockwise) && isLeft)
                           );
            }
            return isInside;
        }

        /// <summary>
        /// Uses the ray-crossing test in IsPointInExPolygon, which handles non-convex outlines and
        /// treats boundary points as outside.
        /// </summary>
        public static bool IsPointInPolygonEx(Point2D Point, Polygon2D currentPolygon)
        {
            return IsPointInExPolygon(Point, currentPolygon);
        }

        public static bool IsPointOnPolygonSegment(Point2D Point, Polygon2D currentPolygon, float Tolerance)
        {
            int iPolygon = PointOnPolygonSegment(Point, currentPolygon, Tolerance);
            if (iPolygon != -1)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the index i of the first edge, from vertex i to vertex i + 1, that holds point
        /// within tolerance, or -1 if none does. The edge for the last index wraps back to vertex
        /// 0.
        /// </summary>
        public static int PointOnPolygonSegment(Point2D point, Polygon2D currentPolygon, float tolerance)
        {
            int ret = -1;
            Point2D pt1, pt2;

            for (int i = 0; i < currentPolygon.Count; ++i)
            {
                pt1 = currentPolygon[i];
                pt2 = currentPolygon[i == currentPolygon.Count - 1 ? 0 : i + 1];

                // Use some tolerance
                if (LineSeg2DUtils.IsPointOnLseg(point, pt1, pt2, tolerance))
                {
                    ret = i;
                    break;
                }

                pt1 = pt2;
            }

            return ret;
        }

        // Delete identical points
        public static void DeleteIdenticalPolygonPoints(Polygon2D PointArray, float Tol)
        {
            // Unlike RemoveNearbyPoints, this goes forward and does not compare the last vertex
            // with the first.
            for (int i = 1; i < PointArray.Count; i++)
            {
                if (Point2DUtils.AreSamePoint(PointArray[i - 1], PointArray[i], Tol))
                {
                    PointArray.RemoveAt(i);
                    // Stepping back re-tests the same index against the vertex that just moved
                    // into it, so a run of three identical points collapses to one.
                    i--;
                }
            }
        }

        /// <summary>
        /// Nearby points go first, so the collinear pass sees distinct neighbours. The same value
        /// serves as the distance tolerance and as the collinearity tolerance.
        /// </summary>
        public static void RemoveExcessPolygonPoints(Polygon2D currentPolygon, float Tolerance)
        {
            // Remove nearby points in the polygon
            RemoveNearbyPoints(currentPolygon, Tolerance);
            RemoveCollinearPolygonPoints(currentPolygon, Tolerance);
        }

        /// <summary>
        /// Fills fp with the points where line meets the polygon's edges and returns how many there
        /// are. Each edge is extended to an infinite line, intersected with line, and the result is
        /// kept only if it falls inside that edge's bounding box grown by 0.001. Points within
        /// 0.001 of each other are then merged, so a hit on a shared vertex, reported by both
        /// adjoining edges, is kept once.
        /// </summary>
        public static int iIntersectLineWithPolygon(List<Point2D> fp, Line line, Polygon2D polygon)
        {
            List<Line> l = new List<Line>();
            int i, j;
            List<Point2D> tremp = new List<Point2D>();
            float fMinX, fMaxX, fMinY, fMaxY;
            int n;

            for (i = 0; i < polygon.Count; i++)
            {
                j = (i == (polygon.Count - 1) ? 0 : i + 1);

                Line polygonLine;
                Lines.iCalcLinePointPoint(out polygonLine, polygon[i], polygon[j], 0f);
                l.Add(polygonLine);
            }

            for (i = 0; i < l.Count; i++)
            {
                j = (i == (l.Count - 1)) ? 0 : (i + 1);


                Point2D pttemp;
                if (Point2DUtils.IntersectLines(out pttemp, line, l[i]))
                {
                    // The bounding box stands in for an on-segment test. The slack keeps hits on
                    // exactly vertical or horizontal edges, whose box has zero width or height,
                    // from being lost to rounding.
                    fMinX = Math.Min(polygon[i].x, polygon[j].x) - 0.001f;
                    fMaxX = Math.Max(polygon[i].x, polygon[j].x) + 0.001f;
                    fMinY = Math.Min(polygon[i].y, polygon[j].y) - 0.001f;
                    fMaxY = Math.Max(polygon[i].y, polygon[j].y) + 0.001f;

                    if (pttemp.x >= fMinX && pttemp.x <= fMaxX &&
                        pttemp.y >= fMinY && pttemp.y <= fMaxY)
                    {
                        tremp.Add(pttemp);
                    }
                }

            }

            //remove duplicates
            n = tremp.Count;
            // Duplicates are removed by shifting the later entries down and shortening the logical
            // length n. Entries of tremp beyond n are left but never read.
            for (i = 0; i < n; i++)
            {
                for (j = i + 1; j < n; j++)
                {
                    if (Point2DUtils.AreSamePoint(tremp[i], tremp[j], 0.001f))
                    {

                        for (int t = j + 1; t < n; t++)
                        {
                            tremp[t - 1] = tremp[t];
                        }
                        n--;
                    }
                }
            }


            fp.Clear();

            // fp is cleared first, so any earlier contents are replaced by the first n unique
            // hits.
            for (i = 0; i < n; i++) { fp.Add(tremp[i]); }

            return n;
        }

        /// <summary>
        /// Two-sided straddle test. An edge cuts the segment when its endpoints lie on opposite
        /// sides of, or on, the line through fP1 and fP2, and fP1 and fP2 likewise lie on opposite
        /// sides of, or on, the edge's line. Touching counts because both tests use &gt;= and
        /// &lt;=. Returns false when the first line computation does not return a positive result,
        /// and stops at the first edge that cuts.
        /// </summary>
        public static bool bPolygonCutsLineSeg(Polygon2D fPolygon, Point2D fP1, Point2D fP2)
        {
            Line line, l;
            int i, j;
            bool bret = false;

            if (Lines.iCalcLinePointPoint2D(out line, fP1, fP2) > 0)
            {
                for (i = 0; i < fPolygon.Count && !bret; i++)
                {
                    j = (i == (fPolygon.Count - 1) ? 0 : i + 1);

                    float d1 = Lines.GetLineDistAbovePoint(line, fPolygon[i]);
                    float d2 = Lines.GetLineDistAbovePoint(line, fPolygon[j]);
                    // A zero distance on either side passes, so an edge that only reaches the
                    // segment's line still goes on to the second test.
                    if ((d1 >= 0 && d2 <= 0) || (d2 >= 0 && d1 <= 0))
                    {
                        if (Lines.iCalcLinePointPoint2D(out l, fPolygon[i], fPolygon[j]) > 0)
                        {

                            d1 = Lines.GetLineDistAbovePoint(l, fP1);
                            d2 = Lines.GetLineDistAbovePoint(l, fP2);

                            if ((d1 >= 0 && d2 <= 0) || (d2 >= 0 && d1 <= 0))
                            {
                                bret = true;
                            }
                        }
                    }
                }
            }
            return bret;
        }

        /// <summary>
        /// True if any vertex matches Point within fTol; stops at the first match.
        /// </summary>
        public static bool IsPointAPolygonVertex(Point2D Point, Polygon2D currentPolygon, float fTol)
        {
            for (int i = 0; i < currentPolygon.Count; i++)
            {
                if (Point2DUtils.AreSamePoint(Point, currentPolygon[i], fTol))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the area and area moments edge by edge. Each edge is split into the rectangle and
        /// the triangle between it and the x axis (the y axis for the x moment), and their signed
        /// contributions are summed. Example: the unit square (0,0),(0,1),(1,1),(1,0) gets dA=1
        /// from the edge (0,1)-(1,1), ycentroid=0.5 from the same edge, and xcentroid=0.5 from the
        /// edge (1,1)-(1,0), giving (0.5, 0.5) when 1 exceeds Tolerance.LargeDistance.
        /// </summary>
        public static Point2D CalcCentroid(Polygon2D PointArray)
        {
            Point2D Result = new Point2D(float.MaxValue, float.MaxValue);
            float xmin = float.MaxValue;
            float ymin = float.MaxValue;
            float xmax = float.MinValue;
            float ymax = float.MinValue;

            float xcentroid = 0.0f;
            float ycentroid = 0.0f;
            float dA = 0.0f;

            int npts;


            npts = PointArray.Count;

            for (int i = 0; i < npts; i++)
            {
                int two = (i == (npts - 1)) ? 0 : i + 1;

                float y1 = PointArray[i].y;
                float y2 = PointArray[two].y;

                // bh1 is the signed rectangle under the edge (dx times y1) and tr the signed
                // triangle above it (half of dx times dy). Their sum is the edge's contribution to
                // the area.
                float bh1 = (PointArray[two].x - PointArray[i].x) * y1;
                float tr = 0.5f * (y2 - y1) * (PointArray[two].x - PointArray[i].x);

                // A rectangle's centroid is at height y1/2, and a triangle's is one third of the
                // way from y1 toward y2, which gives the two weights.
                ycentroid += bh1 * y1 * 0.5f + tr * (y1 + (y2 - y1) / 3);
                dA += bh1 + tr;

                // calculate polygon extremeties
                xmin = Math.Min(xmin, PointArray[i].x);
                ymin = Math.Min(ymin, PointArray[i].y);

                xmax = Math.Max(xmax, PointArray[i].x);
                ymax = Math.Max(ymax, PointArray[i].y);
            }


            // A second pass does the same split against the y axis to accumulate the moment about
            // it.
            for (int i = 0; i < npts; i++)
            {
                int two = ((i == (npts - 1)) ? 0 : i + 1);

                float x1 = PointArray[i].x;
                float x2 = PointArray[two].x;

                float bh1 = (PointArray[i].y - PointArray[two].y) * x1;

                xcentroid += bh1 * x1 * 0.5f + 0.5f * (x2 - x1) * (PointArray[i].y - PointArray[two].y) * (x1 + (x2 - x1) / 3);

            }


            dA = Math.Abs(dA);
            // Areas at or below Tolerance.LargeDistance are treated as degenerate. Result then
            // keeps its float.MaxValue start value, which always falls outside the extents and so
            // triggers the fallback below.
            if (dA > Tolerance.LargeDistance)
                Result = new Point2D(xcentroid / dA, ycentroid / dA);

            // The computed point is discarded and replaced by the centre of the bounding box
            // whenever it lies outside the box.
            if (Result.x > xmax || Result.y > ymax || Result.x < xmin || Result.y < ymin)
            {
                // if results are outside polygon extremeities then the result is unreliable!
                Result = new Point2D((xmax + xmin) / 2, (ymax + ymin) / 2);
            }
            return Result;
        }

        /// <summary>
        /// True as soon as any edge, including the closing edge, is parallel within tolerance to
        /// the line through pt1 and pt2. A null polygon gives false.
        /// </summary>
        public static bool IsSegmentParallelToPolygonSeg(Point2D pt1, Point2D pt2, Polygon2D currentPolygon, float tolerance)
        {
            bool bResult = false;

            if (currentPolygon != null)
            {
                Line LocalSegment = Lines.CalcLinePointPoint(pt1, pt2, 0f);

                Point2D point;
                for (int i = 0; i < currentPolygon.Count; ++i)
                {
                    point = currentPolygon[i];
                    Line PolygonModelLine = Lines.CalcLinePointPoint(point, currentPolygon[i == currentPolygon.Count - 1 ? 0 : i + 1], 0f);
                    
                    if (Lines.AreLinesParallel(LocalSegment, PolygonModelLine, tolerance))
                    {
                        bResult = true;
                        break;
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// True when the segment touches any edge within fTol, including the closing edge from the
        /// last vertex to the first.
        /// </summary>
        public static bool DoesLsegTouchPolygon(LineSeg2D fLseg, Polygon2D fpoly, float fTol)
        {
            bool bRet = false;
            int i;

            for (i = 0; i < fpoly.Count; i++)
            {
                if (LineSeg2DUtils.DoesLsegTouchLseg(fLseg[0], fLseg[1], fpoly[i], fpoly[(i == (fpoly.Count - 1)) ? 0 : i + 1], fTol) == true)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Collects the edge indices that hold poly[0], then for each later vertex adds every one
        /// of those indices that also holds that vertex. The result is true only when exactly one
        /// index is collected over the whole loop. For example, it is true when poly is a two-point
        /// segment lying on a single edge, and false when a third point of poly adds the same index
        /// a second time.
        /// </summary>
        public static bool IsPolyOnPolygonSegment(Polygon2D poly, Polygon2D currentPolygon, float tolerance)
        {
            bool result = false;

            if (poly != null && currentPolygon != null && poly.Count > 0)
            {
                List<int> commonSegments = new List<int>();
                List<int> PolygonN1 = PointOnPolygonSegments(poly[0], currentPolygon, tolerance);
                for (int i = 1; i < poly.Count; i++)
                {
                    List<int> PolygonN2 = PointOnPolygonSegments(poly[i], currentPolygon, tolerance);
                    for (int j = 0; j < PolygonN1.Count; j++)
                    {
                        if (PolygonN2.Contains(PolygonN1[j]))
                        {
                            commonSegments.Add(PolygonN1[j]);
                        }
                    }
                }

                // The >= 0 check always passes, since the indices come from a 0-based loop.
                if (commonSegments.Count == 1 && commonSegments[0] >= 0)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike PointOnPolygonSegment, this returns every edge index that holds the point, so a
        /// point at a vertex yields both adjoining edges, for example [i - 1, i]. A null polygon
        /// gives an empty list.
        /// </summary>
        public static List<int> PointOnPolygonSegments(Point2D point, Polygon2D currentPolygon, float tolerance)
        {
            List<int> IndexList = new List<int>();

            if (currentPolygon != null)
            {
                Point2D pt1, pt2;

                for (int i = 0; i < currentPolygon.Count; ++i)
                {
                    pt1 = currentPolygon[i];
                    pt2 = currentPolygon[i == currentPolygon.Count - 1 ? 0 : i + 1];

                    if (LineSeg2DUtils.IsPointOnLseg(point, pt1, pt2, tolerance))//Checking the tolerance while claiming the point is on the polygon segment.
                    {
                        IndexList.Add(i);
                    }

                    pt1 = pt2;
                }
            }
            return IndexList;
        }

        // Part 189 also calls it without a tolerance: then the 0.01 its other overlap tests pass.
        public static int iNumPtClipdPoly(Polygon2D poly1, Polygon2D poly2, Polygon2D xys, float tolerance = 0.01f)
        {
            // Collects into xys the corners of the region where poly1 and poly2 overlap: edge
            // crossings, vertices of each polygon inside the other, with duplicates merged.
            // Returns the count. The points are a set and are not sorted into a ring.
            int i;
            Polygon2D TempPoly = new Polygon2D();
            Rect2D rect1 = new Rect2D(), rect2 = new Rect2D();

            GetRect2D(rect1, poly1, 0.0f);
            GetRect2D(rect2, poly2, 0.0f);

            // When the bounding boxes are apart, the method returns 0 before xys.Clear, so xys
            // keeps whatever it held before the call.
            if (rect1.right < rect2.left ||
                rect2.right < rect1.left ||
                rect1.top < rect2.bottom ||
                rect2.top < rect1.bottom)
            {
                return 0; //no point in intersecting so return
            }

            xys.Clear();
            // Edge crossings are added only when there are at least two. A single touching point
            // on its own is left out.
            if (iNumCnvxPolyInter(poly1, poly2, TempPoly, tolerance) >= 2)
            {
                xys.Copy(TempPoly);
            }
            TempPoly.Clear();

            // Each containment pass appends to TempPoly, so TempPoly is cleared between passes to
            // keep the lists separate.
            iNumPtInsidePoly(poly1, poly2, TempPoly, tolerance);
            xys.AddRange(TempPoly);
            TempPoly.Clear();

            iNumPtInsidePoly(poly2, poly1, TempPoly, tolerance);
            xys.AddRange(TempPoly);

            // Merging the three sources can produce the same corner twice, for example a vertex of
            // one polygon lying on an edge of the other, so duplicates are removed once more here.
            i = iRemovDupPt(xys); //remove duplicates
            return i;
        }

        /// <summary>
        /// Intersects the infinite line of every edge of poly1 with that of every edge of poly2,
        /// keeping a point only if it lies on both finite edges within tolerance. Points are
        /// appended to poly3 and merged, and the merged count is returned.
        /// </summary>
        private static int iNumCnvxPolyInter(Polygon2D poly1, Polygon2D poly2, Polygon2D poly3, float tolerance)
        {
            int poly1segs, poly2segs, i, j;

            poly1segs = poly1.Count;
            poly2segs = poly2.Count;
            for (i = 0; i < poly1segs; i++)
            {
                int ii1, ii2;
                ii1 = i;
                ii2 = (i == (poly1segs - 1)) ? 0 : i + 1;
                Line lseg1;
                Lines.iCalcLinePointPoint(out lseg1, poly1[ii1], poly1[ii2], 0f);


                for (j = 0; j < poly2segs; j++)
                {
                    int jj3, jj4;
                    jj3 = j;
                    jj4 = (j == (poly2segs - 1)) ? 0 : j + 1;

                    Line lseg2;
                    Lines.iCalcLinePointPoint(out lseg2, poly2[jj3], poly2[jj4], 0f);

                    Point2D newpt;
                    // Parallel edge lines give no point, so collinear overlaps add nothing here.
                    if (Point2DUtils.IntersectLines(out newpt, lseg1, lseg2))
                    {
                        bool b1 = LineSeg2DUtils.IsPointOnLseg(newpt, poly1[ii1], poly1[ii2], tolerance);
                        bool b2 = LineSeg2DUtils.IsPointOnLseg(newpt, poly2[jj3], poly2[jj4], tolerance);
                        if (b1 && b2)
                        {
                            poly3.Add(newpt);
                        }
                    }
                }
            }

            return iRemovDupPt(poly3); //remove duplicates
        }

        /// <summary>
        /// Appends to poly3 each vertex of poly1 that iPtInsideCnvxPoly places inside or on poly2,
        /// and returns poly3.Count, which also counts anything poly3 already held.
        /// </summary>
        private static int iNumPtInsidePoly(Polygon2D poly1, Polygon2D poly2, Polygon2D poly3, float tolerance)
        {

            int i, j;
            float xmin = float.MaxValue, xmax = float.MinValue, ymin = float.MaxValue, ymax = float.MinValue, leeway = 0.02f;
            for (i = 0; i < poly2.Count; i++)
            {
                xmin = Math.Min(xmin, poly2[i].x);
                ymin = Math.Min(ymin, poly2[i].y);

                xmax = Math.Max(xmax, poly2[i].x);
                ymax = Math.Max(ymax, poly2[i].y);
            }
            for (j = 0; j < poly1.Count; j++)
            {
                // Vertices outside poly2's bounding box grown by the leeway are skipped without
                // the costlier crossing test.
                if (poly1[j].x < (xmin - leeway) || (xmax + leeway) < poly1[j].x ||
                    poly1[j].y < (ymin - leeway) || (ymax + leeway) < poly1[j].y)
                    continue;

                if (iPtInsideCnvxPoly(poly2, poly1[j], tolerance))
                {
                    poly3.Add(poly1[j]);
                }
            }

            return poly3.Count;
        }

        /// <summary>
        /// Compacts xys in place, dropping every point whose X and Y both lie within
        /// Tolerance.Point02mm of an earlier point (a square window, not a circle), and returns the
        /// new count. Example: [P, Q, P'] with P' in P's window marks index 2 and leaves [P, Q],
        /// returning 2.
        /// </summary>
        private static int iRemovDupPt(Polygon2D xys)
        {
            int ii, jj, J, _jj;
            int[] res = new int[xys.Count];
            float dx, dy, xx1, xy1;

            jj = 0;
            ii = xys.Count - 1;
            for (J = 0; J < ii; J++) // don't comapre the last points removing a duplicate could destroy the polygon
            {
                xx1 = xys[J].x;
                xy1 = xys[J].y;
                _jj = J + 1;
                for (; _jj < xys.Count; _jj++)
                {
                    float x = xys[_jj].x;
                    float y = xys[_jj].y;
                    dx = x - xx1;
                    dy = y - xy1;

                    // A point already marked as a duplicate still serves as a reference for later
                    // points, so a chain of close points can be merged further than one window
                    // from the first.
                    if (Math.Abs(dx) <= Tolerance.Point02mm &&
                        Math.Abs(dy) <= Tolerance.Point02mm)
                    {
                        res[_jj] = -1;
                    }
                }
            }

            // remove the points
            jj = 0;
            // The first pass only marks points, and this pass copies the survivors forward so that
            // removing items never shifts indices still to be read.
            for (J = 0; J < xys.Count; J++)
            {
                _jj = res[J];
                if (_jj == 0)
                    xys[jj++] = xys[J];
            }

            if (jj < xys.Count)
                xys.RemoveRange(jj, xys.Count - jj);

            return jj;
        }

        /// <summary>
        /// Casts a horizontal line through pt and collects its crossings with the edges. The point
        /// counts as inside when it lies on an edge, or when the crossings merge to exactly two and
        /// pt lies between them. This holds for polygons that the horizontal through pt crosses
        /// twice, such as convex ones.
        /// </summary>
        private static bool iPtInsideCnvxPoly(Polygon2D poly, Point2D pt, float tolerance)
        {
            int i, j;
            Line line, l;
            Point2D p;
            Polygon2D polytemp = new Polygon2D();

            Lines.CalcLineHorz(out l, pt.y);

            for (i = 0; i < poly.Count; i++)
            {
                j = (i == (poly.Count - 1)) ? 0 : i + 1;

                if (LineSeg2DUtils.IsPointOnLseg(pt, poly[i], poly[j], tolerance))
                    return true;

                Lines.iCalcLinePointPoint(out line, poly[i], poly[j], 0f);

                if (Point2DUtils.IntersectLines(out p, line, l) &&
                    LineSeg2DUtils.IsPointOnLseg(p, poly[i], poly[j], tolerance))
                {
                    polytemp.Add(p);
                }
            }

            // Merging removes the double hit at a vertex shared by two edges. Any other count of
            // crossings, such as zero or four, gives false.
            return (iRemovDupPt(polytemp) == 2 && LineSeg2DUtils.IsPointOnLseg(pt, polytemp[0], polytemp[1], tolerance));
        }
        
        /// <summary>
        /// Axis-aligned bounds with no border. Top is the largest Y and bottom the smallest, so Y
        /// is taken as pointing up.
        /// </summary>
        public static Rect2D GetBoundingBox(Polygon2D polygon)
        {
            Rect2D rect = new Rect2D();
            GetRect2D(rect, polygon, 0.0f);
            return rect;
        }

        /// <summary>
        /// Writes the bounds of fpoly into the Rect2D passed in, grown on every side by fBorder.
        /// The first vertex seeds all four sides, so an empty polygon leaves the rect as it was
        /// given.
        /// </summary>
        private static void GetRect2D(Rect2D pfrect, Polygon2D fpoly, float fBorder)
        {
            for (int l = 0; l < fpoly.Count; l++)
            {
                if (l == 0)
                {
                    pfrect.left = fpoly[l].x - fBorder;
                    pfrect.right = fpoly[l].x + fBorder;
                    pfrect.top = fpoly[l].y + fBorder;
                    pfrect.bottom = fpoly[l].y - fBorder;
                }
                else
                {
                    pfrect.left = Math.Min(pfrect.left, fpoly[l].x - fBorder);
                    pfrect.right = Math.Max(pfrect.right, fpoly[l].x + fBorder);
                    pfrect.top = Math.Max(pfrect.top, fpoly[l].y + fBorder);
                    pfrect.bottom = Math.Min(pfrect.bottom, fpoly[l].y - fBorder);

                }
            }
        }

        /// <summary>
        /// Clips a copy of fPolyIn2 against each edge line of a copy of fPolyIn1, so fPolyOut ends
        /// as the part of poly2 on the inner side of every edge of poly1, as in Sutherland–Hodgman
        /// clipping. Returns the vertex count, which is 0 when fewer than three vertices survive.
        /// </summary>
        public static int iIntersectPolygons(Polygon2D fPolyIn1, Polygon2D fPolyIn2, Polygon2D fPolyOut)
        {
            Polygon2D poly1 = new Polygon2D();
            Polygon2D poly2 = new Polygon2D();
            Polygon2D polytemp = new Polygon2D();
            int j;
            poly1.Copy(fPolyIn1);
            poly2.Copy(fPolyIn2);

            // force polygons to be clockwise
            if (!IsPolygonClockwise(poly1))
            {
                // Both copies are made clockwise, using the three-vertex orientation test, so that
                // the inner side of every clip edge is the same side for ClipPolygonOnLine. The
                // caller's polygons are left as they are.
                RevertPolygon(poly1);
            }
            if (!IsPolygonClockwise(poly2))
            {
                RevertPolygon(poly2);
            }

            fPolyOut.Copy(poly2);

            // Each pass clips the current result against one edge, so the output of one pass
            // becomes the input of the next.
            for (int i = 0; i < poly1.Count; i++)
            {
                polytemp.Clear();
                j = i;
                int j1 = (i == (poly1.Count - 1)) ? 0 : i + 1;
                iClipPolygonOnLineSeg(poly1[j], poly1[j1], fPolyOut, polytemp);

                fPolyOut.Copy(polytemp);
                if (fPolyOut.Count > 0)
                    iRemovDupPt(fPolyOut);

                // Once fewer than three points remain, no area is left, so later edges are not
                // applied.
                if (fPolyOut.Count < 3)
                    break;

            }
            if (fPolyOut.Count < 3)
                fPolyOut.Clear();
            return fPolyOut.Count;

        }

        /// <summary>
        /// Builds the infinite line through fpStart and fpEnd and clips fPolyIn against it. A
        /// failed line computation or an empty input returns 0 and adds nothing, and in
        /// iIntersectPolygons an empty result then ends the clipping.
        /// </summary>
        private static int iClipPolygonOnLineSeg(Point2D fpStart, Point2D fpEnd, Polygon2D fPolyIn, Polygon2D fPolyOut)
        {
            Line pttemp;

            if (Lines.iCalcLinePointPoint2D(out pttemp, fpStart, fpEnd) == -1 || fPolyIn.Count == 0)
            {
                return 0;
            }

            return ClipPolygonOnLine(pttemp, fPolyIn, fPolyOut);

        }

        /// <summary>
        /// One Sutherland–Hodgman pass. Walking the edges from the last vertex to each vertex in
        /// turn, a vertex left of pLine is outside and any other is inside. Crossing from inside to
        /// outside adds the crossing point; crossing from outside to inside adds the crossing point
        /// and then the vertex; inside to inside adds the vertex. Output is appended to fPolyOut
        /// without clearing it, and the return value is its total count.
        /// </summary>
        public static int ClipPolygonOnLine(Line pLine, Polygon2D fPolyIn, Polygon2D fPolyOut)
        {
            Line pcLine;
            // Starting from the last vertex makes the first step handle the closing edge. This
            // also means fPolyIn must not be empty.
            var _s = fPolyIn[fPolyIn.Count - 1];
            var s_in = (bPtIsToLeftOfLine(_s, pLine) == false);

            for (var e = 0; e < fPolyIn.Count; e++)
            {
                if (bPtIsToLeftOfLine(fPolyIn[e], pLine))
                {// OUT
                    if (s_in != false)
                    {// STARTS IN

                        Point2D cpt;
                        // Edges whose line cannot be built, or that are parallel to pLine, add no
                        // crossing point.
                        if (((Lines.iCalcLinePointPoint2D(out pcLine, _s, fPolyIn[e]))) != -1)
                        {
                            if (Point2DUtils.IntersectLines(out cpt, pLine, pcLine))
                                fPolyOut.Add(cpt);
                        }

                    }

                    _s = fPolyIn[e];
                    s_in = false;
                }
                else
                {// IN
                    if (s_in == false)
                    {// STARTS OUT
                        Point2D cpt;
                        if (Lines.iCalcLinePointPoint2D(out pcLine, _s, fPolyIn[e]) != -1)
                        {
                            if (Point2DUtils.IntersectLines(out cpt, pLine, pcLine))
                                fPolyOut.Add(cpt);
                        }

                    }
                    // An inside vertex is always kept, after any entry crossing, so the output
                    // stays in ring order.
                    fPolyOut.Add(fPolyIn[e]);

                    _s = fPolyIn[e];
                    s_in = true;
                }
            }

            return fPolyOut.Count;

        }

        /// <summary>
        /// Evaluates the line equation A·x + B·y + C at the point. Only values above
        /// Tolerance.Distance count, so points on or just beside the line are treated as not left
        /// and are kept by the clipper.
        /// </summary>
        private static bool bPtIsToLeftOfLine(Point2D fpt, Line pln)
        {
            return ((pln.A * fpt.x + pln.B * fpt.y + pln.C > Tolerance.Distance));
        }

        /// <summary>
        /// Remove points that are on the same line as the previous and next point
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="Tolerance"></param>
        /// <returns></returns>
        public static int RemoveCollinearPolygonPoints(Polygon2D polygon, float Tolerance)
        {
            // Returns how many vertices were removed.
            int iResult = 0;

            // Prepending the last vertex gives vertex 0 a previous neighbour at index 0, so the
            // loop can test every original vertex except the last with its true neighbours. The
            // last vertex is handled after the loop.
            polygon.Insert(0, polygon[polygon.Count - 1]);

            // The loop runs backward so that removals do not shift the neighbours still to be
            // visited. Each vertex is compared with its current neighbours, so after a removal the
            // next test uses the shorter ring.
            for (int i = polygon.Count - 2; i > 0; i--)
            {
                Line line1;
                int iResult1 = Lines.iCalcLinePointPoint(out line1, polygon[i + 1], polygon[i], 0f);

                Line line2;
                int iResult2 = Lines.iCalcLinePointPoint(out line2, polygon[i], polygon[i - 1], 0f);

                // A line that cannot be built, which happens for example when two points coincide,
                // also causes the middle vertex to be removed.
                if ((iResult1 == -1) || (iResult2 == -1))
                {
                    iResult++;
                    polygon.RemoveAt(i);
                }
                else if (Lines.AreLinesColinear(line1, line2, Tolerance))
                {
                    iResult++;
                    polygon.RemoveAt(i);
                    continue;
                }
            }

            // Removes the front copy of the last vertex, then tests that vertex with its previous
            // vertex and vertex 0 across the closing edge.
            polygon.RemoveAt(0);
            Line SecondPointLine;
            Line LastPointLine;
            Lines.iCalcLinePointPoint(out SecondPointLine, polygon[polygon.Count - 2], polygon[polygon.Count - 1], 0f);
            Lines.iCalcLinePointPoint(out LastPointLine, polygon[polygon.Count - 1], polygon[0], 0f);
            if (Lines.AreLinesColinear(SecondPointLine, LastPointLine, Tolerance))
            {
                iResult++;
                polygon.RemoveAt(polygon.Count - 1);
            }

            return iResult;
        }

        /// <summary>
        /// Cuts one triangle off the polygon, leaving it in TrianglePoints and shrinking
        /// PolygonPoints. From the end, three consecutive vertices i, i-1 and i-2 form the
        /// candidate. It is accepted when the midpoint of the diagonal from i to i-2 lies inside
        /// the polygon, and the middle vertex is then removed.
        /// </summary>
        public static void BreakTriangleOutOfPolygon(Polygon2D PolygonPoints, Polygon2D TrianglePoints)
        {
            bool bResult = false;

            // See if there is a good triangle in the polygon
            for (int i = PolygonPoints.Count - 1; i >= 2; i--)
            {
                TrianglePoints.Clear();
                TrianglePoints.Add(PolygonPoints[i]);
                TrianglePoints.Add(PolygonPoints[i - 1]);
                TrianglePoints.Add(PolygonPoints[i - 2]);

                // Only the midpoint of the diagonal is tested, using the ray-crossing test that
                // treats the boundary as outside.
                if (IsPointInExPolygon(Point2DUtils.CalcMidpoint(TrianglePoints[0], TrianglePoints[2]), PolygonPoints))
                {
                    PolygonPoints.RemoveAt(i - 1);
                    bResult = true;
                    break;
                }
            }

            // When no ear is accepted, the nearest pair of neighbouring vertices is merged into
            // one and the search is retried on the smaller polygon. When three vertices are left,
            // they become the triangle and PolygonPoints is emptied.
            if (bResult == false)
            {
                // No Valid Polygon There.  So lets get rid of the two points that are closest together.
                CollapseTwoClosestPoints(PolygonPoints);

                if (PolygonPoints.Count == 3)
                {
                    TrianglePoints.Clear();
                    TrianglePoints.AddRange(PolygonPoints);
                    PolygonPoints.Clear();
                }
                else
                    BreakTriangleOutOfPolygon(PolygonPoints, TrianglePoints);
            }
        }

        /// <summary>
        /// Checks each pair of neighbouring vertices, starting with the closing pair (last, first),
        /// and replaces the closest pair with its midpoint. The comparison is strict, so among
        /// equal distances the pair found first, the closing pair, is kept.
        /// </summary>
        public static void CollapseTwoClosestPoints(Polygon2D PolygonPoints)
        {
            int i = PolygonPoints.Count - 1;
            int Point1 = i;
            int Point2 = 0;
            float Distance;
            float ClosestDistance = Point2DUtils.GetDistPointPoint(PolygonPoints[i], PolygonPoints[0]);

            for (; i > 0; i--)
            {
                Distance = Point2DUtils.GetDistPointPoint(PolygonPoints[i], PolygonPoints[i - 1]);
                if (Distance < ClosestDistance)
                {
                    Point1 = i;
                    Point2 = i - 1;
                    ClosestDistance = Distance;
                }
            }

            Point2D MidPoint = Point2DUtils.CalcMidpoint(PolygonPoints[Point1], PolygonPoints[Point2]);
            // Point1 is removed before Point2 is written. Point2 is always the smaller index (i -
            // 1, or 0 when Point1 is the last index), so the removal does not shift it.
            PolygonPoints.RemoveAt(Point1);
            PolygonPoints[Point2] = MidPoint;
        }

        /// <summary>
        /// Gets the area of the polygon
        /// </summary>
        /// <param name="polygon">The polygon to test. The polygon must not self intersect</param>
        /// <returns>The area of the polygon</returns>
        public static float GetPolygonArea(Polygon2D polygon)
        {
            // The magnitude of the signed area, so the result does not depend on orientation.
            return Math.Abs(GetPolygonAreaSigned(polygon));
        }

        /// <summary>
        /// Gets the oriented area of the polygon
        /// </summary>
        /// <param name="polygon">The polygon to test. The polygon must not self intersect</param>
        /// <returns>Positive if the polygon is clockwise and negative if the polygon is counter-clockwise</returns>
        public static Single GetPolygonAreaSigned(Polygon2D polygon)
        {
            Single Result = 0.0f;


            Polygon2D p = new Polygon2D();
            p.Copy(polygon);
            // Works on a copy cleaned with the default nearby-point tolerance, so repeated
            // vertices do not matter and the caller's polygon is unchanged. Fewer than three
            // vertices after cleaning gives 0.
            RemoveNearbyPoints(p);

            if (p.Count >= 3)
            {
                p.Add(p[0]);

                Single Temp = 0.0f;
                for (int exIndex = 0; exIndex < p.Count - 1; ++exIndex)
                {
                    // Shoelace sum over the closed ring. Example: the counterclockwise unit square
                    // (0,0),(1,0),(1,1),(0,1) sums to 2, so Result is -1; the same square listed
                    // clockwise gives +1.
                    Temp += p[exIndex].X * p[exIndex + 1].Y - p[exIndex + 1].X * p[exIndex].Y;
                }

                // Negating the sum makes clockwise rings positive, the sign
                // GetPolygonOrientationEx relies on.
                Result =  (-Temp) / 2;
            }
            return Result;
        }

        /// <summary>
        /// Checks if Triangle Inequality Theorem holds
        /// </summary>
        /// <param name="fSide1">Side 1</param>
        /// <param name="fSide2">Side 2</param>
        /// <param name="fSide3">Side 3</param>
        /// <returns>True if theorem holds else otherwise</returns>
        private static bool CheckTriangleInequalityTheorem(float fSide1, float fSide2, float fSide3)
        {
            // Each sum of two sides must compare greater than the third under Tolerance.Compare
            // with Point5mm, so a flat triangle whose sides only just sum to the third fails.
            float fTolerance = Tolerance.Point5mm;
            bool b1 = Tolerance.Compare(fSide1 + fSide2, fSide3, fTolerance) > 0;
            bool b2 = Tolerance.Compare(fSide1 + fSide3, fSide2, fTolerance) > 0;
            bool b3 = Tolerance.Compare(fSide2 + fSide3, fSide1, fTolerance) > 0;

            return (b1 && b2 && b3);
        }

        /// <summary>
        /// Computing the polygon containing from lines
        /// </summary>
        public static Polygon2D GetPolygon(Point2D start, Point2D end, Line top, Line bot)
        {
            // Returns null when either bounding line is null or either normal cannot be built.
            Polygon2D poly = null;

            if ((top != null) && (bot != null))
            {
                // line1 is the normal to top through start and line2 the normal to bot through
                // end. These two cross lines cap the strip between top and bot.
                Line line1 = Lines.MakeNormalTo(top, start);
                Line line2 = Lines.MakeNormalTo(bot, end);

                if ((line1 != null) && (line2 != null))
                {
                    poly = new Polygon2D();

                    // The corners go bot-line1, top-line1, top-line2, bot-line2, so they trace the
                    // quadrilateral in ring order.
                    poly.Add(Point2DUtils.CrossPnt(bot, line1));
                    poly.Add(Point2DUtils.CrossPnt(top, line1));
                    poly.Add(Point2DUtils.CrossPnt(top, line2));
                    poly.Add(Point2DUtils.CrossPnt(bot, line2));
                }
            }

            return poly;
        }

        /// <summary>
        /// Even-odd test with a ray cast upward from pt (+Y): each edge spanning pt's X whose
        /// height at that X is above pt flips the sign of c. An odd number of crossings leaves c at
        /// +1, meaning inside, so concave outlines are handled.
        /// </summary>
        public static bool IsPointInPolygonWithConcaveAngles(Point2D pt, Polygon2D polygon)
        {
            if (polygon.Count < 3)
                return false;

            float testx = pt.X;
            float testy = pt.Y;
            // c starts at -1 and is multiplied by -1 on each crossing, so it is +1 exactly when
            // the count is odd.
            int c = -1;
            for (int i = 0; i < polygon.Count; ++i)
            {
                Point2D pt1 = polygon[i];
                Point2D pt2 = i + 1 < polygon.Count ? polygon[i + 1] : polygon[0];

                // Vertical edges and edges whose X range does not include testx are skipped. The
                // product is negative only when testx lies strictly outside the range [pt1.X,
                // pt2.X].
                if (pt2.X == pt1.X || (pt2.X - testx) * (testx - pt1.X) < 0.0f)
                    continue;

                // When the ray passes exactly through a vertex, each edge counts that end only if
                // its other end lies to the left. Example with testx=0 and edges (-1,1)-(0,2) and
                // (0,2)-(1,1): the first is counted, the second is skipped by the next check, so
                // the vertex is counted once.
                if (pt2.X == testx && pt1.X >= testx)
                    continue;

                if (pt1.X == testx && pt2.X >= testx)
                    continue;

                // Interpolates the edge's Y at testx and counts the edge only if that Y is above
                // the point.
                if ((pt1.Y + ((testx - pt1.X) * (pt2.Y - pt1.Y)) / (pt2.X - pt1.X)) > testy)
                    c *= -1;
            }
            return (c > 0);
        }

        /// <summary>
        /// Even-odd ray test toward the fixed far point (-1000, -1000). Points on a vertex or
        /// within Tolerance.LargeDistance of an edge give false, so the boundary is treated as
        /// outside. Crossings beyond the far point are not counted.
        /// </summary>
        public static bool IsPointInExPolygon(Point2D Point, Polygon2D polygon)
        {
            Point2D pt1;
            Point2D Pointx = new Point2D(-1000.0f, -1000.0f);
            Line LineProjected, linex;
            int i, j;
            int iX = 0;
            Polygon2D CrossPts = new Polygon2D();

            // The ray is held as an infinite line; the on-segment check below limits it to the
            // stretch from Point to Pointx.
            Lines.iCalcLinePointPoint(out LineProjected, Point, Pointx, 0f);

            Polygon2D polytemp = new Polygon2D();

            polytemp.Copy(polygon);
            Polygon2DUtils.RemoveNearbyPoints(polytemp);
            pt1 = polytemp[0];
            polytemp.Add(pt1);

            for (i = 0; i < polytemp.Count - 1; i++)
            {
                // On-boundary checks run first, before any crossings are counted. The local copy
                // is trimmed before returning, although it is not used again.
                if (Point2DUtils.AreSamePoint(Point, polytemp[i]))
                {
                    polytemp.RemoveAt(polytemp.Count - 1);
                    return false; // in the vertex
                }

                if (LineSeg2DUtils.IsPointOnLseg(Point, polytemp[i], polytemp[i + 1], Tolerance.LargeDistance))
                {
                    polytemp.RemoveAt(polytemp.Count - 1);
                    return false;// if inside seg , return
                }

            }

            for (i = 0; i < polytemp.Count - 1; i++)
            {
                Lines.iCalcLinePointPoint(out linex, polytemp[i], polytemp[i + 1], 0f);

                // An edge parallel to the ray within Tolerance.Angle can give no single crossing
                // and is skipped.
                if (Lines.AreLinesParallel(linex, LineProjected, Tolerance.Angle))
                    continue;

                Point2DUtils.IntersectLines(out pt1, linex, LineProjected);
                // A crossing counts only if it lies both on the ray stretch and on the edge
                // itself.
                if (LineSeg2DUtils.IsPointOnLseg(pt1, Point, Pointx, Tolerance.LargeDistance) &&
                    LineSeg2DUtils.IsPointOnLseg(pt1, polytemp[i], polytemp[i + 1], Tolerance.Distance))
                {
                    iX++;
                    CrossPts.Add(pt1);
                }
            }
            polytemp.RemoveAt(polytemp.Count - 1);

            //remove duplicates
            for (i = CrossPts.Count - 1; i >= 0; --i)
            {
                for (j = polytemp.Count - 1; j >= 0; --j)
                {

                    // A ray through a vertex is reported by both adjoining edges, so CrossPts
                    // holds that vertex twice. Each copy subtracts one here, so the vertex adds
                    // nothing to the parity, the same as a ray that grazes a corner from outside.
                    if (Point2DUtils.AreSamePoint(polytemp[j], CrossPts[i], Tolerance.LargeDistance))
                    {
                        iX--;
                    }
                }
            }

            // An odd crossing count means inside.
            return ((iX % 2) == 1);
        }

        /// <summary>
        /// Extension form of the private GetRect2D that returns a new Rect2D. An empty polygon
        /// returns a default Rect2D.
        /// </summary>
        public static Rect2D GetRect2D(this Polygon2D fpoly, float fBorder = 0.0f)
        {
            Rect2D pfrect = new Rect2D();

            for (int l = 0; l < fpoly.Count; l++)
            {
                if (l == 0)
                {
                    pfrect.left = fpoly[l].x - fBorder;
                    pfrect.right = fpoly[l].x + fBorder;
                    pfrect.top = fpoly[l].y + fBorder;
                    pfrect.bottom = fpoly[l].y - fBorder;
                }
                else
                {
                    pfrect.left = Math.Min(pfrect.left, fpoly[l].x - fBorder);
                    pfrect.right = Math.Max(pfrect.right, fpoly[l].x + fBorder);
                    pfrect.top = Math.Max(pfrect.top, fpoly[l].y + fBorder);
                    pfrect.bottom = Math.Min(pfrect.bottom, fpoly[l].y - fBorder);

                }
            }
            return pfrect;
        }

        /// <summary>
        /// Sorts in place by ascending X with an exchange sort. Points with equal X are not kept in
        /// their original order. A null list is ignored.
        /// </summary>
        public static void ArrangePoints(Polygon2D fptArray)
        {
            int i, j;
            Point2D ptTemp;

            if (fptArray != null)
            {
                for (i = 0; i < fptArray.Count; i++)
                {
                    for (j = i + 1; j < fptArray.Count; j++)
                    {
                        if (fptArray[j].x < fptArray[i].x)
                        {
                            ptTemp = fptArray[j];
                            fptArray[j] = fptArray[i];
                            fptArray[i] = ptTemp;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expects points already sorted by ascending X, as ArrangePoints leaves them. Among the
        /// points within tol of the largest X, it then puts the higher Y first. Because of that
        /// order, every point after index i here also lies within tol of the largest X, so the
        /// swaps only rearrange the rightmost group.
        /// </summary>
        private static void SortPointsOnRightMostVerticalLine(Polygon2D fptArray, float tol)
        {
            int i, j;
            Point2D ptTemp;
            float maxX = float.MinValue;

            if (fptArray != null)
            {
                for (i = 0; i < fptArray.Count; i++)
                {
                    if (fptArray[i].x > maxX)
                        maxX = fptArray[i].x;
                }

                for (i = 0; i < fptArray.Count; i++)
                {
                    if (Math.Abs(fptArray[i].x - maxX) < tol) //at max x
                    {
                        // An exchange sort by descending Y over the rest of the group.
                        for (j = i + 1; j < fptArray.Count; j++)
                        {
                            if (fptArray[j].y > fptArray[i].y) // with the higher y up top
                            {
                                ptTemp = fptArray[j];
                                fptArray[j] = fptArray[i];
                                fptArray[i] = ptTemp;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Centre of the axis-aligned bounding box, not the area centroid; compare CalcCentroid.
        /// </summary>
        public static Point2D GetBoundsMiddle(Polygon2D poly)
        {
            var pt1 = GetRect2D(poly, 0.0f);
            return Point2DUtils.CalcMidpoint(new Point2D(pt1.left, pt1.bottom), new Point2D(pt1.right, pt1.top));
        }

        /// <summary>
        /// The corners run top-left, bottom-left, bottom-right, top-right. With top above bottom
        /// that is counterclockwise, so GetPolygonAreaSigned gives a negative value.
        /// </summary>
        public static Polygon2D GetRect2DAsPolygon(Rect2D rect)
        {
            Polygon2D poly = new Polygon2D();
            poly.Add(new Point2D(rect.left, rect.top));
            poly.Add(new Point2D(rect.left, rect.bottom));
            poly.Add(new Point2D(rect.right, rect.bottom));
            poly.Add(new Point2D(rect.right, rect.top));
            return poly;
        }

        /// <summary>
        /// Writes "x,y," for each vertex in the invariant culture, so the output ends with a comma.
        /// Example: (1.5,2),(3,4) gives "1.5,2,3,4,". A null polygon gives an empty string.
        /// </summary>
        public static string PolygonToString(Polygon2D polygon)
        {
            StringBuilder builder = new StringBuilder();
            if (polygon != null)
            {
                for (int i = 0; i < polygon.Count; i++)
                {
                    builder.Append(polygon[i].X.ToString(CultureInfo.InvariantCulture) + ",");
                    builder.Append(polygon[i].Y.ToString(CultureInfo.InvariantCulture) + ",");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Reads the format written by PolygonToString. Null or blank input gives an empty polygon,
        /// and a value that does not parse as a number makes Convert.ToSingle throw.
        /// </summary>
        public static Polygon2D PolygonFromString(string polygonPoints)
        {
            Polygon2D result = new Polygon2D();
            if (string.IsNullOrWhiteSpace(polygonPoints))
            {
                return result;
            }

            string[] pointStrings = polygonPoints.Split(',');

            // The trailing comma leaves an extra empty element after Split. Taking Length / 2
            // pairs ignores it, and also any odd value at the end. Example: "1.5,2,3,4," splits
            // into 5 parts, read as 2 points.
            for (int i = 0; i < pointStrings.Length / 2; i++)
            {
                float x = Convert.ToSingle(pointStrings[i * 2], System.Globalization.CultureInfo.InvariantCulture);
                float y = Convert.ToSingle(pointStrings[i * 2 + 1], System.Globalization.CultureInfo.InvariantCulture);
                result.Add(new Point2D(x, y));
            }

            return result;
        }

        /// <summary>
        ///   This methodology will returns TRUE if the geometry has any self-intersetions
        /// </summary>
        public static bool IsSelfIntersecting(Polygon2D pointList)
        {
            // Tests every pair of segments with at least one segment between them for an
            // intersection.
            bool bResult = false;
            var aLines = pointList.Segments;

            for (int i = 0; i < aLines.Count; ++i)
            {
                // NOTE: (i + 2) is the first segment that can possibly intersect
                var ln1 = aLines[i];

                for (int j = i + 2; j < aLines.Count; ++j)
                {
                    var ln2 = aLines[j];

                    Point2D returnPoint;

                    // The loops keep going after a hit, so the cost is the full pair count either
                    // way.
                    if (LinearEntity2DUtils.IntersectWith(ln1, ln2, out returnPoint))
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }
        /// <summary>
        /// This method finds the closest point on Polygon list and provide index of the closest point.
        /// </summary>
        /// <param name="pointList">List of points from where to search the closest point</param>
        /// <param name="point">Check point</param>
        /// <returns>Closest point index from the list. returns -1 if pointList is empty</returns>
        public static int FindClosestPoint(Polygon2D pointList, Point2D point)
        {
            int result = -1;

            if (pointList.Count > 0)
            {
                result = 0;
                float minDistance = Point2DUtils.DistanceTo(point, pointList[0]);

                for (int i = 1; i < pointList.Count; ++i)
                {
                    float dist = Point2DUtils.DistanceTo(point, pointList[i]);
                    // A new point replaces the best only when Tolerance.Compare calls it strictly
                    // closer, so near-ties keep the earlier index.
                    if (Tolerance.Compare(dist, minDistance) < 0)
                    {
                        result = i;
                        minDistance = dist;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the segment whose X range holds offset, then intersects its infinite line with the
        /// vertical line X = offset. Returns true with that point, or false with point set to
        /// Point2DUtils.Origin when no segment matches or the lines do not meet.
        /// </summary>
        public static bool PointAtOffset(Polygon2D pointList, float offset, bool returnPointOfFirstSegment, out Point2D point)
        {
            LineSeg2D seg;
            int number = SegmentAtOffset(pointList, offset, returnPointOfFirstSegment, out seg);
            if (number >= 0)
            {
                Point2D resultPoint;
                // The vertical is built through (offset, 0) along the Y axis.
                Line2D line = new Line2D(new Point2D(offset, 0), Vector2DUtils.YAxis);
                if (LinearEntity2DUtils.IntersectWith(new Line2D(seg.Start, seg.End), line, out resultPoint))
                {
                    point = resultPoint;
                    return true;
                }
            }

            point = Point2DUtils.Origin;
            return false;
        }

        ///<summary>
        ///   Checks to see whether the specified geometry matches exactly.
        ///</summary>
        ///<param name="pointList">The geometry to compare with</param>
        ///<param name="otherList">The other geometry to compare</param>
        ///<returns>True if the geometry matches and false if it does not</returns>
        public static bool AreEqual(Polygon2D pointList, Polygon2D otherList)
        {
            bool result = false;
            // An order-sensitive exact comparison. A null otherList gives false. pointList itself
            // is used without a null check.
            if (otherList != null && pointList.Count == otherList.Count)
            {
                result = true;
                for (int i = 0; i < pointList.Count; ++i)
                {
                    if (Point2DUtils.AreNotEqual(pointList.At(i), otherList.At(i)))
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// True when p2 is the same ring as p1 starting at another vertex, in the same direction.
        /// Example: p1=[A,B,C] and p2=[B,C,A] match at i=1, since p2[1]=C=p1[2] and p2[2]=A=p1[0].
        /// A reversed ring does not match.
        /// </summary>
        public static bool AreEqualStartVertexIndependent(Polygon2D p1, Polygon2D p2)
        {
            bool result = true;

            // The same reference, including both null, counts as equal.
            if (p1 == p2)
            {
                result = true;
            }
            else if (p1 == null || p2 == null)
            {
                result = false;
            }
            else if (p1.Count != p2.Count)
            {
                result = false;
            }
            else
            {
                // Two empty polygons reach this branch and return false, because the loop has no
                // start vertex to match.
                result = false;

                // iterate over all points in both vectors
                for (int i = 0; i < p1.Count; i++)
                {
                    // if p2[0] matches then check if all other points matches as well
                    if (Point2DUtils.AreSame(p2[0], p1[i]))
                    {
                        bool match = true;
                        for (int j = 1; j < p1.Count; j++)
                        {
                            // Wraps around p1 from the candidate start vertex i.
                            int idx = (j + i) % p1.Count;
                            if (!Point2DUtils.AreSame(p2[j], p1[idx]))
                            {
                                match = false;
                                break;
                            }
                        }

                        if (match)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///   Computes whether the slope of the current Line is vertical.
        /// </summary>
        /// <param name="pitch">The pitch to test</param>
        public static bool IsVertical(double pitch)
        {
            // Pitch is in radians. Only values within Tolerance.Compare of +pi/2 or -pi/2 count as
            // vertical.
            bool result = true;
            if (Tolerance.Compare(pitch, (float)Math.PI / 2) != 0 &&
                Tolerance.Compare(pitch, -(float)Math.PI / 2) != 0)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        ///   Computes whether the slope of the current Line is horizontal.
        /// </summary>
        /// <param name="pitch">The pitch to test</param>
        public static bool IsHorizontal(double pitch)
        {
            // Values near 0, +pi or -pi all count as horizontal, so both directions along the X
            // axis qualify.
            bool result = true;
            if (Tolerance.Compare(pitch, 0) != 0 &&
                Tolerance.Compare(pitch, (float)Math.PI) != 0 &&
                Tolerance.Compare(pitch, -(float)Math.PI) != 0)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        ///   Computes whether the slope of the segment is vertical.
        /// </summary>
        /// <param name="pointList">The point list to peform the calculation</param>
        /// <param name="segmentIndex">The index in the point list to check</param>
        public static bool IsVertical(Polygon2D pointList, int segmentIndex)
        {
            return IsVertical(Pitch(pointList, segmentIndex));
        }

        /// <summary>
        ///   Computes whether the slope of the segment is horizontal.
        /// </summary>
        /// <param name="pointList">The point list to peform the calculation</param>
        /// <param name="segmentIndex">The index in the point list to check</param>
        public static bool IsHorizontal(Polygon2D pointList, int segmentIndex)
        {
            return IsHorizontal(Pitch(pointList, segmentIndex));
        }

        /// <summary>
        ///   Returns the pitch of the section
        /// </summary>
        public static double Pitch(Polygon2D pointList, int segmentIndex)
        {
            // The angle from the X axis to the segment direction gets the sign of the segment's
            // rise, so a downward segment gets a negative pitch, matching the negative cases
            // accepted by IsVertical and IsHorizontal.
            LineSeg2D seg = pointList.Segments[segmentIndex];
            Vector2D vec = new Vector2D(seg.End.X - seg.Start.X, seg.End.Y - seg.Start.Y);
            double returnValue = Vector2DUtils.AngleTo(Vector2DUtils.XAxis, vec);
            if (Tolerance.Compare(seg.End.Y - seg.Start.Y, 0) < 0)
            {
                returnValue *= -1;
            }
            return returnValue;
        }

        ///<summary>
        /// Normalises the points. 
        /// If {leftToRight} is set to true, then the left bottomish point
        /// will be the first point and the left topish point will be the
        /// last point of the set. Otherwise it will be the other way.
        /// Duplicated and inline points will be removed.
        /// </summary>
        ///<param name="pointList">The geometry to normalise</param>
        ///<param name="leftToRight">Determines whether the first or last point will be the bottom point</param>
        /// <returns>True if the geometry is self intersecting and false otherwise</returns>
        public static bool Normalise(Polygon2D pointList, bool leftToRight)
        {
            // remove duplicates
            RemoveDuplicatePoints(pointList);

            // Duplicates are removed first, so a repeated point cannot sit between its neighbours
            // and escape the inline test. The order then matches leftToRight, and the
            // self-intersection check runs on the cleaned list.
            RemoveInlinePoints(pointList);

            // normalise
            if (leftToRight)
            {
                OrderLeftToRight(pointList);
            }
            else
            {
                OrderRightToLeft(pointList);
            }

            return IsSelfIntersecting(pointList);
        }

        /// <summary>
        ///   Identifies the segment at the specified x-value, {pointValue}.
        /// </summary>
        /// <param name="pointList">The geometry object to use</param>
        /// <param name="offset">The x-value</param>
        /// <param name="returnFirstSegment">Specifies whether to return the first segment</param>
        /// <param name="segment">The segment we've identified</param>
        /// <returns>
        ///   The segment number. -1 if not identfied. If a value of -1 is returned
        ///   we need to check the {segment}, since it might be null or it might
        ///   not exist at all
        /// </returns>
        public static int SegmentAtOffset(Polygon2D pointList, double offset, bool returnFirstSegment, out LineSeg2D segment)
        {
            // Offset is an X value. Without returnFirstSegment the last matching segment wins;
            // with it, the first does.
            int returnValue = -1;
            segment = null;
            var segs = pointList.Segments;
            for (int i = 0; i < segs.Count; ++i)
            {
                LineSeg2D lineSeg = segs[i];
                // A segment is skipped only when offset lies beyond both of its X values on the
                // same side. So a segment matches when its X range holds offset within tolerance,
                // whether it runs left to right or right to left.
                if (Tolerance.Compare(offset, lineSeg.Start.X) < 0 || Tolerance.Compare(offset, lineSeg.End.X) > 0)
                {
                    if (Tolerance.Compare(offset, lineSeg.Start.X) > 0)
                    {
                        continue;
                    }
                    else if (Tolerance.Compare(offset, lineSeg.End.X) < 0)
                    {
                        continue;
                    }
                }

                returnValue = i;
                segment = lineSeg;

                if (returnFirstSegment)
                {
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        ///   Determines whether the geometry is symmetrical
        /// </summary>
        /// <param name="pointList">The geometry object to check</param>
        /// <returns>True if the geometry is symmetrical and false otherwise</returns>
        public static bool IsSymmetrical(Polygon2D pointList)
        {
            // Compares each segment with the matching segment of a right-to-left copy. Mirror
            // symmetry about a vertical line gives the same Y direction and the opposite X
            // direction. Example: for [(0,0),(1,1),(2,0)] the first segment runs (1,1) and the
            // reversed list's first segment runs (-1,1). This relies on pointList itself running
            // left to right, so that the copy is its reverse.
            bool returnValue = true;

            Polygon2D reversed = new Polygon2D(pointList);
            OrderRightToLeft(reversed);

            var segs1 = pointList.Segments;
            var segs2 = reversed.Segments;
            for (int i = 0; i < segs1.Count; ++i)
            {
                LineSeg2D lineSeg1 = segs1[i];
                LineSeg2D lineSeg2 = segs2[i];

                Vector2D v1 = lineSeg1.Direction();
                Vector2D v2 = lineSeg2.Direction();

                if (!(Tolerance.Compare(v1.Y, v2.Y) == 0 &&
                    Tolerance.Compare(v1.X, -v2.X) == 0))
                {
                    returnValue = false;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        ///   Removes collinear points.
        /// </summary>
        /// <param name="pointList">The geometry object to use</param>
        public static void RemoveInlinePoints(Polygon2D pointList)
        {
            // Every interior point is tested against its original neighbours before anything is
            // removed. A straight run A, B, C, D therefore loses both B and C. The first and last
            // points are never tested.
            List<int> indexList = new List<int>();
            for (int i = 1; i < pointList.Count - 1; ++i)
            {
                Point2D p1 = pointList[i - 1];
                Point2D point = pointList[i];
                Point2D p2 = pointList[i + 1];
                if (LineSeg2DUtils.IsOn(new LineSeg2D(p1, p2), point))
                {
                    indexList.Add(i);
                }
            }

            // Indices were collected in ascending order, so removing from the end keeps the
            // remaining ones valid.
            for (int i = indexList.Count - 1; i >= 0; --i)
            {
                pointList.RemoveAt(indexList[i]);
            }
        }

        /// <summary>
        ///   Removes duplicated or near-by points
        /// </summary>
        /// <param name="pointList">The geometry object to use</param>
        public static void RemoveDuplicatePoints(Polygon2D pointList)
        {
            // When a point has a later near-zero-distance copy, the earlier copy is removed and
            // the later one kept. Example: [A, B, A'] becomes [B, A'].
            List<int> indexList = new List<int>();
            for (int i = 0; i < pointList.Count - 1; ++i)
            {
                for (int j = i + 1; j < pointList.Count; ++j)
                {
                    Point2D p1 = pointList[i];
                    Point2D p2 = pointList[j];
                    if (Tolerance.IsNearZero(Point2DUtils.DistanceTo(p1, p2)))
                    {
                        indexList.Add(i);
                        break;
                    }
                }
            }

            // IMPORTANT: Do this in reverse
            for (int i = indexList.Count - 1; i >= 0; --i)
            {
                pointList.RemoveAt(indexList[i]);
            }
        }

        /// <summary>
        ///   Orders the passed geometry in descending order
        /// </summary>
        /// <param name="pointList">The geometry object to use</param>
        public static void OrderRightToLeft(Polygon2D pointList)
        {
            // Reverses whatever OrderLeftToRight leaves, so the first point has the larger X.
            OrderLeftToRight(pointList);
            pointList.Reverse();
        }

        /// <summary>
        ///   Orders the passed geometry in ascending order
        /// </summary>
        /// <param name="pointList">The geometry object to use</param>
        public static void OrderLeftToRight(Polygon2D pointList)
        {
            // Only the endpoints are compared: the list is reversed when the first X is greater
            // than the last X. The inner points are not sorted.
            if (pointList.Count >= 2)
            {
                Point2D first = pointList.FirstPoint;
                Point2D second = pointList.LastPoint;
                if (Tolerance.Compare(first.X, second.X) > 0)
                {
                    pointList.Reverse();
                }
            }
        }
        
        /// <summary>
        /// returns a set of points in clockwise order that encloses (convex hull) all the points provided.
        /// </summary>
        /// <param name="points">points</param>
        /// <param name="tol">tolerance</param>
        /// <returns>clockwise list of points</returns>
        public static Polygon2D ConvexHull(Polygon2D points, float tol)
        {
            //Remove points that are too close
            for (int i = 0; i < points.Count - 1; ++i)
            {
                Point2D pti = points[i];
                for (int j = i + 1; j < points.Count; ++j)
                {
                    Point2D ptj = points[j];
                    if (System.Math.Sqrt((pti.X - ptj.X) * (pti.X - ptj.X) + (pti.Y - ptj.Y) * (pti.Y - ptj.Y)) < tol)
                    {
                        // Removing from the input list changes the caller's Polygon2D, which is
                        // also the object returned. Stepping j back re-tests the point that moved
                        // into slot j.
                        points.RemoveAt(j);
                        --j;
                    }
                }
            }

            // The sort leaves the upper chain followed by the lower chain, and the hull pass then
            // removes the points that turn the wrong way.
            GrahamScanAndrewsModifiedSort(ref points, tol);
            GrahamScanHullRemoval(ref points);
            return points;
        }

        /// <summary>
        /// Scales by one million and truncates toward zero to a long.
        /// </summary>
        private static long Increase(float num)
        {
            return (long)(num * 1000000.0f);
        }

        /// <summary>
        /// The z component of (pt2 - pt1) × (pt3 - pt1). It is positive when pt3 is left of the
        /// vector from pt1 to pt2 (a counterclockwise turn with Y up), negative for a right turn,
        /// and zero when the points are collinear.
        /// </summary>
        private static float Cross(Point2D pt1, Point2D pt2, Point2D pt3)
        {
            return pt1.X * pt2.Y - pt1.X * pt3.Y - pt2.X * pt1.Y +
                   pt2.X * pt3.Y + pt3.X * pt1.Y - pt3.X * pt2.Y;
        }
        private static void GrahamScanAndrewsModifiedSort(ref Polygon2D points, float tol)
        {
            // Sort indices of points according to x-coordinate and then y-coordinate.
            // This is a modified sorting routine. 
            // 1. Ignore any points that are close to the point with minimum x.
            // 2. Points on the rightmost vertical segment will be in descending order.
            // 3. Points with minimum y will go at the end of the list (i.e. the last point).
            int n = points.Count;
            if (n < 3) // no use sorting if less than 3 points
                return;

            // The sort works on points directly, so the leftmost point ends at index 0 and the
            // rightmost group, in descending Y, at the end.
            ArrangePoints(points);

            SortPointsOnRightMostVerticalLine(points, tol);
            Point2D p1 = points[0];
            Point2D p2 = points[n - 1];
            // n and p2 are fixed before the loop. Points moved to the end lie beyond index n - 2
            // and are not visited again, and each move or removal affects only indices at or above
            // i.
            for (int i = n - 2; i > 0; --i)
            {
                float val = Cross(p1, points[i], p2);
                // A negative cross product puts the point above the line from p1 to p2. It stays
                // in place, so the upper chain keeps its ascending X order.
                if (val < 0)
                    continue;

                // A point below the chord moves to the end. Because i goes down, these points are
                // appended in descending X, which closes the ring clockwise. Example: from
                // (0,0),(1,1),(1,-1),(2,0), the point (1,-1) moves and the result is
                // (0,0),(1,1),(2,0),(1,-1). Points exactly on the chord are dropped.
                if (val > 0)
                {
                    points.Add(points[i]);
                    points.RemoveAt(i);
                }
                else
                    points.RemoveAt(i);
            }
        }

        /// <summary>
        /// A negative cross product is a clockwise turn with Y up, which is the turn a clockwise
        /// hull makes at every corner.
        /// </summary>
        private static bool IsRightHandTurn(Point2D pt1, Point2D pt2, Point2D pt3)
        {
            return (Cross(pt1, pt2, pt3) < 0);
        }

        /// <summary>
        /// Walks consecutive triples around the ring and removes the middle point when the ring
        /// does not turn right there. After a removal it steps back to re-check the previous
        /// triple, because removing a point can make an earlier corner turn the wrong way. The loop
        /// stops once three points remain.
        /// </summary>
        private static void GrahamScanHullRemoval(ref Polygon2D points)
        {
            int n = points.Count;
            for (int i = 0; i < n && n > 3; ++i)
            {
                Point2D pt1 = points[i];
                int iidx2 = (i < n - 1) ? i + 1 : 0;
                Point2D pt2 = points[iidx2];
                int iidx3 = (iidx2 < n - 1) ? iidx2 + 1 : 0;
                Point2D pt3 = points[iidx3];

                bool removeCurrentPoint = false;
                // On a vertical run the cross product is zero, so the right-turn rule would remove
                // every middle point. Only a middle point lower than both neighbours is removed.
                if (pt1.X == pt2.X && pt2.X == pt3.X)
                {
                    // if pt2 is below the vertical line, remove it.
                    // Else vertical segments will be eliminated.
                    if (pt2.Y < pt1.Y && pt2.Y < pt3.Y)
                        removeCurrentPoint = true;
                }
                else if (!IsRightHandTurn(pt1, pt2, pt3))
                {
                    removeCurrentPoint = true;
                }

                if (removeCurrentPoint)
                {
                    // With i decremented twice and then incremented by the loop, the next triple
                    // starts one position earlier. At i = 0 only one decrement applies, so the
                    // scan restarts at 0.
                    points.RemoveAt(iidx2);
                    --n;
                    --i;
                    if (i > -1)
                        --i;
                }
            }
        }
    }
}
