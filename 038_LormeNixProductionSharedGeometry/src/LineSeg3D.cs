using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A segment between two 3D points.</summary>
    public class LineSeg3D
    {
        private readonly Point3D[] _points = new Point3D[2];

        public LineSeg3D(Point3D point1, Point3D point2) : this(point1, point2, Tolerance.Tol3D)
        {
        }

        public LineSeg3D(Point3D point1, Point3D point2, float tolerance)
        {
            _points[0] = point1;
            _points[1] = point2;
            InternalTolerance = tolerance;
        }

        /// <summary>The segment's ends: 0 is the start point, 1 the end point.</summary>
        public Point3D this[int index]
        {
            get { return _points[index]; }
            set { _points[index] = value; }
        }

        public Point3D StartPoint => _points[0];

        public Point3D EndPoint => _points[1];

        public float InternalTolerance { get; }

        public float Length()
        {
            return StartPoint.Distance(EndPoint);
        }

        public LineEq3D ToLineEq3D()
        {
            return new LineEq3D(StartPoint, EndPoint);
        }

        /// <summary>The segment's line; its parameter runs 0 to 1 over the segment either way.</summary>
        public LineEq3D ToLineEq3D(bool extendLine)
        {
            return ToLineEq3D();
        }

        /// <summary>The square of the distance from the point to the nearest point of the segment.</summary>
        public float SqDistance(Point3D point)
        {
            return point.SqDistance(ClosestPoint(point));
        }

        /// <summary>Whether the point lies closer to the segment than the tolerance.</summary>
        public bool IsPointOnEdge(Point3D point, float tolerance)
        {
            return SqDistance(point) < tolerance * tolerance;
        }

        /// <summary>
        /// The point where the two segments meet, within the segment's tolerance; false for segments
        /// that miss each other or are parallel.
        /// </summary>
        public bool Intersect(LineSeg3D other, out Point3D intersection)
        {
            Vector3D d1 = new Vector3D(StartPoint, EndPoint);
            Vector3D d2 = new Vector3D(other.StartPoint, other.EndPoint);
            Vector3D r = new Vector3D(other.StartPoint, StartPoint);
            float a = d1.DotProduct(d1);
            float e = d2.DotProduct(d2);
            float b = d1.DotProduct(d2);
            float c = d1.DotProduct(r);
            float f = d2.DotProduct(r);
            float denominator = (a * e) - (b * b);
            intersection = null;
            if (a == 0.0f || e == 0.0f || Math.Abs(denominator) <= float.Epsilon * a * e)
            {
                return false;
            }

            float s = Math.Max(0.0f, Math.Min(1.0f, ((b * f) - (c * e)) / denominator));
            float t = Math.Max(0.0f, Math.Min(1.0f, ((b * s) + f) / e));
            Point3D p1 = PointAt(s);
            Point3D p2 = other.PointAt(t);
            if (p1.Distance(p2) > InternalTolerance)
            {
                return false;
            }

            intersection = p1;
            return true;
        }

        private Point3D PointAt(float t)
        {
            return new Point3D(StartPoint.X + ((EndPoint.X - StartPoint.X) * t), StartPoint.Y + ((EndPoint.Y - StartPoint.Y) * t), StartPoint.Z + ((EndPoint.Z - StartPoint.Z) * t), InternalTolerance);
        }

        private Point3D ClosestPoint(Point3D point)
        {
            Vector3D direction = new Vector3D(StartPoint, EndPoint);
            float lengthSq = direction.DotProduct(direction);
            if (lengthSq == 0.0f)
            {
                return StartPoint;
            }

            float t = new Vector3D(StartPoint, point).DotProduct(direction) / lengthSq;
            return PointAt(Math.Max(0.0f, Math.Min(1.0f, t)));
        }
    }
}
