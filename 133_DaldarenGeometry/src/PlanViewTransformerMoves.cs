using System.Drawing;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The plan view transformer of an entity laid along a line (a wall, a header, a floor panel): it
    /// moves points from the entity's own frame (x along the line from its origin, y across it) into
    /// plan, and reverses plan points back into that frame. Written from the callers in parts 134,
    /// 185, 204, 021 and 171.
    /// </summary>
    public partial class PlanViewTransformer
    {
        public PlanViewTransformer()
        {
        }

        /// <summary>The frame at an origin whose x axis points along the direction (cos, sin).</summary>
        public PlanViewTransformer(float originX, float originY, float directionX, float directionY)
        {
            Set(directionX, -directionY, originX, directionY, directionX, originY, 0, 0, 1);
        }

        private Transform Inverse()
        {
            return Inverse(this);
        }

        public FPoint Move(FPoint point) { return TransformPoint(point); }
        public PointF Move(PointF point) { return TransformPoint(new FPoint(point)); }
        public Point3D Move(Point3D point) { return TransformPoint(point); }
        public LineSeg Move(LineSeg segment) { return TransformLineSeg(segment); }
        public LineEq Move(LineEq line) { return TransformLine(line); }
        public PolygonN Move(PolygonN polygon) { return TransformPolygon(polygon); }
        public Polygon4 Move(Polygon4 polygon) { return TransformPolygon(polygon); }
        public Point3DArray Move(Point3DArray points) { return Each(this, points); }

        public FPoint Reverse(FPoint point) { return Inverse().TransformPoint(point); }
        public PointF Reverse(PointF point) { return Inverse().TransformPoint(new FPoint(point)); }
        public Point3D Reverse(Point3D point) { return Inverse().TransformPoint(point); }
        public LineSeg Reverse(LineSeg segment) { return Inverse().TransformLineSeg(segment); }
        public LineEq Reverse(LineEq line) { return Inverse().TransformLine(line); }
        public PolygonN Reverse(PolygonN polygon) { return Inverse().TransformPolygon(polygon); }
        public Polygon4 Reverse(Polygon4 polygon) { return Inverse().TransformPolygon(polygon); }
        public Point3DArray Reverse(Point3DArray points) { return Each(Inverse(), points); }

        private static Point3DArray Each(Transform transform, Point3DArray points)
        {
            Point3DArray result = new Point3DArray();
            foreach (Point3D point in points) result.Add(transform.TransformPoint(point));
            return result;
        }
    }
}
