using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// The 3D line P0 + t (A, B, C). A line made from two points starts at the first and reaches the
    /// second at t = 1.
    /// </summary>
    public class LineEq3D : Vector3D
    {
        private readonly Point3D _point0;

        public LineEq3D(Point3D point0, Point3D point1)
            : base(point1.X - point0.X, point1.Y - point0.Y, point1.Z - point0.Z, false, point0.InternalTolerance)
        {
            _point0 = point0;
        }

        public LineEq3D(Vector3D direction, Point3D point)
            : base(direction.A, direction.B, direction.C, false, direction.Tolerance3D)
        {
            _point0 = point;
        }

        public LineEq3D(LineSeg3D lineSeg) : this(lineSeg.StartPoint, lineSeg.EndPoint)
        {
        }

        /// <summary>The line's point at t = 0.</summary>
        public Point3D Point0()
        {
            return _point0;
        }

        public bool IsPointOnLine(Point3D point)
        {
            return IsPointOnLine(point, Tolerance3D);
        }

        /// <summary>Whether the point lies within the tolerance of the line.</summary>
        public bool IsPointOnLine(Point3D point, float tolerance)
        {
            float length = Length();
            if (length == 0.0f)
            {
                return point.Distance(_point0) <= tolerance;
            }

            Vector3D toPoint = new Vector3D(_point0, point);
            return CrossProduct(toPoint).Length() / length <= tolerance;
        }
    }
}
