// Geometry part 088's auto-frame manager reads under its names: the point of a 3D line nearest a
// point, the distance between two 3D lines without the parallel flag, a 3D segment's line in plan.
namespace Daldaren.Geometry
{
    public partial class LineEq3D
    {
        /// <summary>
        /// The point of the line nearest the point (the foot of the perpendicular from it); the line's
        /// own point when the line has no direction.
        /// </summary>
        public Point3D ClosestPoint(Point3D point)
        {
            Point3D start = Point0();
            float lengthSquared = DotProduct(this);
            if (lengthSquared < Tolerances.Tol3D * Tolerances.Tol3D)
                return new Point3D(start.X, start.Y, start.Z);
            float t = new Vector3D(point.X - start.X, point.Y - start.Y, point.Z - start.Z).DotProduct(this) / lengthSquared;
            return new Point3D(start.X + A * t, start.Y + B * t, start.Z + C * t);
        }

        /// <summary>
        /// The shortest distance between the two lines (parallel or not).
        /// </summary>
        public float ShortestDistanceBetween(LineEq3D other)
        {
            bool ok;
            return ShortestDistanceBetween(other, out ok);
        }
    }

    public partial class LineSeg3D
    {
        /// <summary>
        /// The segment's line seen in plan, running from its start to its end.
        /// </summary>
        public LineEq Line2D()
        {
            return new LineEq(this[0].Point2D(), this[1].Point2D());
        }

        /// <summary>
        /// The answers of <see cref="IsEqualTo"/> under the names part 088 compares them with.
        /// </summary>
        public static class Compare
        {
            public const int NotEqual = -1;
            public const int Equal = 0;
            public const int Reversed = 1;
        }
    }
}
