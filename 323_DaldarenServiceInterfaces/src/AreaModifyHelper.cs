using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The outline edits of an area entity (part 195's concrete): a picked side offset, a point added
    /// to a side, a point or a side taken out. Each gives the edited outline and leaves the given one
    /// as it was.
    /// </summary>
    public static class AreaModifyHelper
    {
        // Points this close are the same point.
        private const float PointTolerance = 0.05f;

        /// <summary>
        /// Moves the picked side by the transform. With modifyEntityPointRelationships its ends slide
        /// along the neighbouring sides (each end where the moved side's line meets its neighbour's),
        /// so the outline keeps its other sides' directions; else the ends move with the side.
        /// </summary>
        public static bool OffsetLine(HitTestDetail detail, ITransform transform, PolygonN polygon, ref PolygonN resultPolygon, bool modifyEntityPointRelationships)
        {
            int side = PickedSide(polygon, detail);
            if (side < 0)
                return false;

            int count = polygon.NumPoints;
            int end = (side + 1) % count;
            FPoint[] points = (FPoint[])polygon.Points.Clone();
            FPoint movedStart = transform.TransformPoint(points[side]);
            FPoint movedEnd = transform.TransformPoint(points[end]);

            if (modifyEntityPointRelationships)
            {
                LineEq movedLine = new LineEq(movedStart, movedEnd);
                FPoint meet;
                if (movedLine.Intersect(new LineEq(points[(side + count - 1) % count], points[side]), out meet))
                    movedStart = meet;
                if (movedLine.Intersect(new LineEq(points[end], points[(end + 1) % count]), out meet))
                    movedEnd = meet;
            }

            points[side] = movedStart;
            points[end] = movedEnd;
            resultPolygon = new PolygonN(points);
            return true;
        }

        /// <summary>
        /// Puts the point into the picked side (or, when no side is picked, the side closest to it);
        /// false when the point is already one of the outline's.
        /// </summary>
        public static bool AddPoint(PolygonN polygon, HitTestDetail detail, FPoint pointToAdd, out PolygonN outPolygon, out int insertIndex)
        {
            outPolygon = null;
            insertIndex = -1;
            int count = polygon.NumPoints;
            if (count < 2 || pointToAdd == null)
                return false;
            foreach (FPoint point in polygon.Points)
            {
                if (point.Equal(pointToAdd, PointTolerance))
                    return false;
            }

            int side = PickedSide(polygon, detail);
            if (side < 0)
            {
                float closest = float.MaxValue;
                for (int i = 0; i < count; i++)
                {
                    float distance = new LineSeg(polygon[i], polygon[(i + 1) % count]).Distance(pointToAdd);
                    if (distance < closest)
                    {
                        closest = distance;
                        side = i;
                    }
                }
            }

            List<FPoint> points = new List<FPoint>(polygon.Points);
            insertIndex = side + 1;
            points.Insert(insertIndex, pointToAdd);
            outPolygon = new PolygonN(points.ToArray());
            return true;
        }

        /// <summary>
        /// Takes out the outline point closest to the pick; false when only three are left. Tells
        /// whether that point is the anchor (a label's), when one is given.
        /// </summary>
        public static bool DeletePoint(PolygonN polygon, HitTestDetail detail, FPoint anchor, out bool closestPointIsAnchor, out PolygonN outPolygon, out int deleteIndex)
        {
            closestPointIsAnchor = false;
            outPolygon = null;
            deleteIndex = -1;
            if (polygon.NumPoints <= 3 || detail.ClosestSelectedPoint == null)
                return false;

            deleteIndex = polygon.IndexOfClosestPoint(detail.ClosestSelectedPoint);
            closestPointIsAnchor = anchor != null && polygon[deleteIndex].Equal(anchor, PointTolerance);
            List<FPoint> points = new List<FPoint>(polygon.Points);
            points.RemoveAt(deleteIndex);
            outPolygon = new PolygonN(points.ToArray());
            return true;
        }

        /// <summary>
        /// Takes out the picked side: its two ends give way to the point where the neighbouring
        /// sides meet. False when only three sides are left or the neighbours are parallel.
        /// </summary>
        public static bool DeleteLine(PolygonN polygon, HitTestDetail detail, FPoint anchor, out bool closestPointIsAnchor, out PolygonN outPolygon)
        {
            closestPointIsAnchor = false;
            outPolygon = null;
            int count = polygon.NumPoints;
            int side = PickedSide(polygon, detail);
            if (count <= 3 || side < 0)
                return false;

            int end = (side + 1) % count;
            FPoint meet;
            if (!new LineEq(polygon[(side + count - 1) % count], polygon[side]).Intersect(new LineEq(polygon[end], polygon[(end + 1) % count]), out meet))
                return false;

            closestPointIsAnchor = anchor != null && (polygon[side].Equal(anchor, PointTolerance) || polygon[end].Equal(anchor, PointTolerance));
            List<FPoint> points = new List<FPoint>(polygon.Points);
            points[side] = meet;
            points.RemoveAt(end);
            outPolygon = new PolygonN(points.ToArray());
            return true;
        }

        // The index of the side (from that point to the next) whose ends are the picked segment's, or -1.
        private static int PickedSide(PolygonN polygon, HitTestDetail detail)
        {
            if (detail.ClosestSelectedSegment == null)
                return -1;
            LineSeg picked = detail.ClosestSelectedSegment.LineSeg2D();
            int count = polygon.NumPoints;
            for (int i = 0; i < count; i++)
            {
                FPoint start = polygon[i];
                FPoint end = polygon[(i + 1) % count];
                if ((picked[0].Equal(start, PointTolerance) && picked[1].Equal(end, PointTolerance)) ||
                    (picked[0].Equal(end, PointTolerance) && picked[1].Equal(start, PointTolerance)))
                    return i;
            }
            return -1;
        }
    }
}
