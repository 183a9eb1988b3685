// Written from part 127's roof fascia utilities, which call it with a fascia's reference line and
// the roof plane's cut polygon.
namespace Daldaren.Geometry
{
    public static partial class GlobalGeometry
    {
        /// <summary>
        /// The part of the segment, seen in plan, that lies on an edge of the polygon, directed as
        /// that edge runs when the polygon goes counterclockwise (its inside on the left). With
        /// wholeEdge the edge itself is returned. Null when no edge overlaps the segment.
        /// </summary>
        public static LineSeg GetCounterClockwiseOverlapLnSeg(LineSeg3D segment, Point3D[] polygon, bool wholeEdge)
        {
            LineSeg segment2D = segment.GetProjectedTo2DLnSeg();
            FPoint[] points = new FPoint[polygon.Length];
            for (int i = 0; i < polygon.Length; i++)
                points[i] = polygon[i].Point2D();
            if (AreaSigned(points) < 0)
                System.Array.Reverse(points);

            for (int i = 0; i < points.Length; i++)
            {
                LineSeg edge = new LineSeg(points[i], points[(i + 1) % points.Length]);
                LineSeg overlap;
                if (edge.IsParallel(segment2D) && edge.Overlap(segment2D, Tolerances.Tol3D, out overlap))
                {
                    if (wholeEdge)
                        return edge;
                    edge.MakeSegmentsTheSameDir(ref overlap);
                    return overlap;
                }
            }

            return null;
        }
    }
}
