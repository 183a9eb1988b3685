/*
 * Extension methods that let a Polygon2D answer orientation, bounding-box, point-containment,
 * boundary and duplicate-removal queries by forwarding to Polygon2DUtils. CompletelyEncloses
 * combines them in three stages: the bounding boxes must overlap, then every vertex of the other
 * polygon must be enclosed or on the boundary, then the edges are checked pairwise. Boundary tests
 * without an explicit tolerance use the shared static default.
 */
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry;

namespace LormeNix.Geometry.Polygons
{
    public static class Polygon2DExtensions
    {
        /// <summary>
        /// A positive signed area counts as clockwise, so a zero-area polygon returns false.
        /// </summary>
        public static bool IsClockwiseEx(this Polygon2D polygon)
        {
            float area = Polygon2DUtils.GetPolygonAreaSigned(polygon);
            
            return (area>0);
        }

        public static Rect2D GetBoundingBox(this Polygon2D polygon)
        {
            return Polygon2DUtils.GetBoundingBox(polygon);
        }

        static float _defaultTolerance = Tolerance.Distance;

        /// <summary>
        /// The boundary test runs first, so a point within tolerance of an edge counts even if the
        /// containment test would exclude it.
        /// </summary>
        public static bool EnclosesOrTouches(this Polygon2D polygon, Point2D pt)
        {
            if (polygon.IsPointOnBoundary(pt, _defaultTolerance))
                return true;

            return Polygon2DUtils.IsPointInPolygonWithConcaveAngles(pt, polygon);
        }

        public static bool Encloses(this Polygon2D polygon, Point2D pt)
        {
            return Polygon2DUtils.IsPointInPolygonWithConcaveAngles(pt, polygon);
        }

        public static void RemoveDuplicatePoints(this Polygon2D polygon)
        {
            Polygon2DUtils.RemoveDuplicatePoints(polygon);
        }

        public static bool IsPointOnBoundary(this Polygon2D polygon, Point2D pt)
        {
            float tol = _defaultTolerance;
            return polygon.IsPointOnBoundary(pt, tol);
        }

        public static bool IsPointOnBoundary(this Polygon2D polygon, Point2D pt, float tol)
        {
            return Polygon2DUtils.IsPointOnPolygonSegment(pt, polygon, tol);
        }

        public static bool CompletelyEncloses(this Polygon2D polygon, Polygon2D other)
        {
            // Boxes that only share an edge fail Overlaps, so the vertex loop is skipped for them.
            if (!polygon.GetBoundingBox().Overlaps(other.GetBoundingBox()))
                return false;

            bool pointsEnclosed = true;
            for (int i = 0; i < other.Count; i++)
            {
                if (false == polygon.EnclosesOrTouches(other[i]))
                {
                    pointsEnclosed = false;
                    break;
                }
            }

            bool lineSegmentsEnclosed = true;
            if (pointsEnclosed)
            {
                foreach (LineSeg2D segPoly in polygon.ClosedSegments)
                {
                    foreach (LineSeg2D segOth in other.ClosedSegments)
                    {
                        Point2D intPt;
                        // An edge of other fails if LineSeg2DUtils.Intersect reports a crossing
                        // with any edge of polygon, or if its midpoint lies outside; all vertices
                        // can be inside while an edge leaves a concave polygon.
                        if (LineSeg2DUtils.Intersect(segPoly, segOth, out intPt, true) ||
                            !polygon.EnclosesOrTouches(LineSeg2DUtils.GetLsegMidpoint(segOth)))
                        {
                            lineSegmentsEnclosed = false;
                            break;
                        }
                    }

                    if (!lineSegmentsEnclosed)
                        break;
                }
            }

            return (pointsEnclosed && lineSegmentsEnclosed);
        }


    }
}
