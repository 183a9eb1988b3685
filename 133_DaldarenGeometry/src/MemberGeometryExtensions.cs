// Geometry that part 080's members call in forms the classes here do not have; written from those
// callers.
namespace Daldaren.Geometry
{
    public static class MemberGeometryExtensions
    {
        /// <summary>
        /// Where the line crosses the segment (its ends included); false, with the point left as it
        /// was, when it does not.
        /// </summary>
        public static bool Intersect(this LineEq line, LineSeg segment, ref FPoint point)
        {
            if (!segment.Intersect(line, out FPoint crossing))
                return false;
            point = crossing;
            return true;
        }

        /// <summary>
        /// Where the two segments cross (part 134's load cells pass the point by ref); false, with
        /// the point left as it was, when they do not.
        /// </summary>
        public static bool Intersect(this LineSeg line, LineSeg segment, ref FPoint point, bool doNotAcceptEndPoints)
        {
            if (!line.Intersect(segment, out FPoint crossing, doNotAcceptEndPoints))
                return false;
            point = crossing;
            return true;
        }

        /// <summary>
        /// The direction turned (and scaled) by the transformation, without its move.
        /// </summary>
        public static FPoint TransformVector(this ITransform transform, FPoint vector)
        {
            FPoint origin = transform.TransformPoint(new FPoint(0, 0));
            FPoint end = transform.TransformPoint(vector);
            return new FPoint(end.X - origin.X, end.Y - origin.Y);
        }

        /// <summary>
        /// The line through the transformed points of the line, running the same way.
        /// </summary>
        public static LineEq TransformLine(this ITransform transform, LineEq line)
        {
            LineSeg segment = line.GetASegment();
            return new LineEq(transform.TransformPoint(segment[0]), transform.TransformPoint(segment[1]));
        }

        public static LineSeg TransformLineSeg(this ITransform transform, LineSeg segment)
        {
            return new LineSeg(transform.TransformPoint(segment[0]), transform.TransformPoint(segment[1]));
        }

        /// <summary>
        /// The plane through three of its points transformed in plan, each keeping its height.
        /// </summary>
        public static Plane3D TransformPlane(this ITransform transform, Plane3D plane)
        {
            Point3D[] points = new Point3D[3];
            if (System.Math.Abs(plane.C) > Tolerances.Tol3D)
            {
                FPoint[] plan = { new FPoint(0, 0), new FPoint(1, 0), new FPoint(0, 1) };
                for (int i = 0; i < 3; i++)
                    points[i] = new Point3D(transform.TransformPoint(plan[i]), -(plane.A * plan[i].X + plane.B * plan[i].Y + plane.D) / plane.C);
            }
            else
            {
                // A vertical plane: two points of its trace in plan, and one above the first.
                LineSeg trace = new LineEq(plane.A, plane.B, plane.D).GetASegment();
                points[0] = new Point3D(transform.TransformPoint(trace[0]), 0);
                points[1] = new Point3D(transform.TransformPoint(trace[1]), 0);
                points[2] = new Point3D(transform.TransformPoint(trace[0]), 1);
            }
            return new Plane3D(points[0], points[1], points[2]);
        }

        /// <summary>
        /// The crossing with the other line (null when they are parallel); intersects tells which.
        /// </summary>
        public static FPoint Intersect(this LineEq line, LineEq other, out bool intersects)
        {
            intersects = line.Intersect(other, out FPoint point);
            return point;
        }
    }
}
