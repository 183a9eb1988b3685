/*
 * Models an infinite line as an anchor point plus a direction (A, B, C) and answers projection,
 * distance and plane-intersection queries. Both Create overloads normalize the direction and
 * return null when it is near zero, so every Line built has a unit direction within rounding.
 * Facet.Cut relies on that null to detect repeated points.
 */
using System;
using System.Diagnostics;

namespace LormeNix.Volume
{
    [DebuggerDisplay("(Point={_point.X}, {_point.Y}, {_point.Z}, A={_a}, B={_b}, C={_c})")]
    public class Line
    {
        /// <summary>
        /// Direction components, unit length after Create.
        /// </summary>
        private readonly double _a;
        private readonly double _b;
        private readonly double _c;

        private readonly Point _point;

        public double A
        {
            get { return _a; }
        }

        public double B
        {
            get { return _b; }
        }

        public double C
        {
            get { return _c; }
        }

        public Point Point
        {
            get { return _point; }
        }

        /// <summary>
        /// Angle in radians of the direction above the XY plane, between -π/2 and π/2, because C is
        /// the sine of that angle for a unit vector.
        /// </summary>
        public double Pitch
        {
            get { return Math.Asin(_c); }
        }

        private Line(double a, double b, double c, Point point)
        {
            _point = point;
            _a = a;
            _b = b;
            _c = c;
        }

        /// <summary>
        /// Compares components one by one, so lines with opposite directions are not reported
        /// parallel.
        /// </summary>
        public bool IsParallel(Line line)
        {
            return Tolerance.SameNormal(_a, line._a) && Tolerance.SameNormal(_b, line._b) && Tolerance.SameNormal(_c, line._c);
        }

        /// <summary>
        /// Because the direction is unit length, the dot product with the offset from the anchor is
        /// the parameter of the foot of the perpendicular.
        /// </summary>
        public Point NearestPoint(Point point)
        {
            var ptx = point.X - _point.X;
            var pty = point.Y - _point.Y;
            var ptz = point.Z - _point.Z;

            var d = _a * ptx + _b * pty + _c * ptz;

            return PointOnLine(d);
        }

        public double DistanceSq(Point point)
        {
            var ptx = point.X - _point.X;
            var pty = point.Y - _point.Y;
            var ptz = point.Z - _point.Z;

            var d = _a * ptx + _b * pty + _c * ptz;

            return PointOnLine(d).DistanceSq(point);
        }

        /// <summary>
        /// t is the distance along the direction from the anchor, because the direction is unit
        /// length.
        /// </summary>
        public Point PointOnLine(double t)
        {
            var x = _point.X + t * _a;
            var y = _point.Y + t * _b;
            var z = _point.Z + t * _c;

            return new Point(x, y, z);
        }

        /// <summary>
        /// Solves A*x + B*y + C*z + D = 0 for the point anchor + i * direction. Returns null when
        /// the line is nearly parallel to the plane or the division gives NaN or infinity.
        /// </summary>
        public Point Intersection(Plane plane)
        {
            var t = -(_a * plane.A + _b * plane.B + _c * plane.C);

            if (Tolerance.IsZeroNormal(t))
            {
                return null;
            }

            var i = (plane.A * _point.X + plane.B * _point.Y + plane.C * _point.Z + plane.D) / t;

            if (double.IsNaN(i) || double.IsInfinity(i))
            {
                return null;
            }

            return PointOnLine(i);
        }

        /// <summary>
        /// Spans ±Tolerance.DistanceMax around the anchor, with the lower-Z end first.
        /// </summary>
        public Segment MakeLongSegment()
        {
            var min = PointOnLine(-Tolerance.DistanceMax);
            var max = PointOnLine(Tolerance.DistanceMax);

            if (min.Z > max.Z)
            {
                var temp = min;
                min = max;
                max = temp;
            }

            return Segment.Create(min, max);
        }

        /// <summary>
        /// Returns null for a near-zero direction; skips the square root when the squared length is
        /// exactly 1.
        /// </summary>
        public static Line Create(double a, double b, double c, Point point)
        {
            var m = a * a + b * b + c * c;

            if (Tolerance.IsZeroNormalSq(m))
            {
                return null;
            }

            if (m == 1.0)
            {
                return new Line(a, b, c, point);
            }

            var m1 = Math.Sqrt(m);
            return new Line(a / m1, b / m1, c / m1, point);
        }

        public static Line Create(Point p0, Point p1)
        {
            var x = p1.X - p0.X;
            var y = p1.Y - p0.Y;
            var z = p1.Z - p0.Z;

            return Create(x, y, z, p0);
        }

        /// <summary>
        /// Returns the scalar triple product of the offset between the anchors and the cross
        /// product of the directions; it is zero when the lines are coplanar.
        /// </summary>
        public static double Distance(Line lineA, Line lineB)
        {
            var v1 = Vector.Create(lineB.Point, lineA.Point);
            var v2 = Vector.Create(lineA._a, lineA._b, lineA._c);
            var v3 = Vector.Create(lineB._a, lineB._b, lineB._c);

            var result = Vector.CrossProduct(v2, v3);

            return Vector.DotProduct(v1, result);
        }
    }
}
