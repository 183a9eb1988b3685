using System;
using System.Diagnostics;
using Daldaren.Serialization;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
    /// <summary>
    /// The infinite 2D line A*x + B*y + C = 0. A line built from two points (or a segment) runs from
    /// the first to the second, with the unit normal (A, B) on its left: Evaluate is the signed
    /// distance, positive to the left, and ParallelDis moves the line to the left. A line built from
    /// raw coefficients keeps them as given.
    /// </summary>
    [Serializable]
    [GuaranteedImmutable]
    [DebuggerDisplay("({A})x + ({B})y + ({C})")]
    public partial class LineEq
    {
        private readonly float a;
        private readonly float b;
        private readonly float c;

        public LineEq(float a, float b, float c)
        {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// Two equal points give the degenerate line 0 = 0.
        /// </summary>
        public LineEq(FPoint point1, FPoint point2)
        {
            float dx = point2.X - point1.X;
            float dy = point2.Y - point1.Y;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (length > 0)
            {
                a = -dy / length;
                b = dx / length;
                c = -(a * point1.X + b * point1.Y);
            }
        }

        public LineEq(LineSeg lineSeg) : this(lineSeg[0], lineSeg[1])
        {
        }

        public LineEq(LineEq line) : this(line.A, line.B, line.C)
        {
        }

        public float A => a;

        public float B => b;

        public float C => c;

        private float NormSq => a * a + b * b;

        /// <summary>
        /// A*x + B*y + C at the point: zero on the line, positive on the normal's side.
        /// </summary>
        public float Evaluate(FPoint point)
        {
            return a * point.X + b * point.Y + c;
        }

        public float Distance(FPoint point)
        {
            return (float)Math.Sqrt(DistanceSq(point));
        }

        public float DistanceSq(FPoint point)
        {
            float value = Evaluate(point);
            return value * value / NormSq;
        }

        public bool IsPointOn(FPoint point)
        {
            return IsPointOn(point, Units.ToleranceDistance);
        }

        public bool IsPointOn(FPoint point, float tolerance)
        {
            return Distance(point) <= tolerance;
        }

        /// <summary>
        /// The foot of the perpendicular from the point.
        /// </summary>
        public FPoint Project(FPoint point)
        {
            float t = Evaluate(point) / NormSq;
            return new FPoint(point.X - a * t, point.Y - b * t);
        }

        /// <summary>
        /// The segment between the projections of the segment's ends.
        /// </summary>
        public LineSeg Project(LineSeg lineSeg)
        {
            return new LineSeg(Project(lineSeg[0]), Project(lineSeg[1]), lineSeg.Tolerance);
        }

        public FPoint GetMirrorPoint(FPoint point)
        {
            float t = 2 * Evaluate(point) / NormSq;
            return new FPoint(point.X - a * t, point.Y - b * t);
        }

        /// <summary>
        /// The line through the point whose normal is this line's direction.
        /// </summary>
        public LineEq Perpendicular(FPoint point)
        {
            return new LineEq(b, -a, a * point.Y - b * point.X);
        }

        public LineEq ParallelPoint(FPoint point)
        {
            return new LineEq(a, b, -(a * point.X + b * point.Y));
        }

        /// <summary>
        /// The parallel line the distance away on the normal's side (a negative distance goes to the
        /// other side).
        /// </summary>
        public LineEq ParallelDis(float dist)
        {
            return new LineEq(a, b, c - dist * (float)Math.Sqrt(NormSq));
        }

        /// <summary>
        /// The parallel line moved the distance along the normal vector (A, B).
        /// </summary>
        public LineEq ParallelVectorDis(float dist)
        {
            return ParallelDis(dist);
        }

        /// <summary>
        /// Where the line crosses the segment (within the segment's tolerance of its ends); false
        /// when it misses it.
        /// </summary>
        public bool Intersect(LineSeg segment, out FPoint point)
        {
            return segment.Intersect(this, out point);
        }

        /// <summary>
        /// False, with a null point, for parallel lines.
        /// </summary>
        public bool Intersect(LineEq line, out FPoint point)
        {
            float det = a * line.b - line.a * b;
            if (Math.Abs(det) <= float.Epsilon * NormSq)
            {
                point = null;
                return false;
            }
            point = new FPoint((b * line.c - line.b * c) / det, (line.a * c - a * line.c) / det);
            return true;
        }

        public FPoint Intersect(LineEq line)
        {
            Intersect(line, out FPoint point);
            return point;
        }

        /// <summary>
        /// The crossing point; parallel is set true, with a null point, for parallel lines.
        /// </summary>
        public FPoint Intersect(LineEq line, ref bool parallel)
        {
            parallel = !Intersect(line, out FPoint point);
            return point;
        }

        public bool IsParallel(LineEq line)
        {
            return IsParallel(line, Units.ToleranceAngleInRadians);
        }

        /// <summary>
        /// Parallel either way round, within the angle tolerance (in radians).
        /// </summary>
        public bool IsParallel(LineEq line, float tolerance)
        {
            float angle = Angle(line);
            return angle <= tolerance || Math.PI - angle <= tolerance;
        }

        /// <summary>
        /// The angle between the two directions, from 0 to pi.
        /// </summary>
        public float Angle(LineEq line)
        {
            double cos = (a * line.a + b * line.b) / Math.Sqrt(NormSq * line.NormSq);
            return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        /// <summary>
        /// The angle of the direction to the x-axis, in (-pi, pi].
        /// </summary>
        public float FindAngleToHorizontal()
        {
            return (float)Math.Atan2(-a, b);
        }

        /// <summary>
        /// One line running the same way, within the angle tolerance and the distance tolerance.
        /// </summary>
        public bool EquivalentLine(LineEq line, float angleTolerance)
        {
            return Angle(line) <= angleTolerance && line.IsPointOn(Project(new FPoint(0, 0)));
        }

        /// <summary>
        /// One line, running either way.
        /// </summary>
        public bool EquivalentLine2(LineEq line, float angleTolerance)
        {
            return EquivalentLine(line, angleTolerance) || EquivalentLine(new LineEq(-line.a, -line.b, -line.c), angleTolerance);
        }

        /// <summary>
        /// A unit segment along the line from the foot of the origin.
        /// </summary>
        public LineSeg GetASegment()
        {
            FPoint start = Project(new FPoint(0, 0));
            float norm = (float)Math.Sqrt(NormSq);
            return new LineSeg(start, new FPoint(start.X + b / norm, start.Y - a / norm));
        }

        /// <summary>
        /// The points where the line meets the circle: two, one where it touches, else none.
        /// </summary>
        public bool IntersectsCircle(FPoint center, float radius, out FPoint[] points)
        {
            FPoint foot = Project(center);
            float halfSq = radius * radius - DistanceSq(center);
            if (halfSq < 0)
            {
                points = new FPoint[0];
                return false;
            }
            if (halfSq == 0)
            {
                points = new[] { foot };
                return true;
            }
            float half = (float)Math.Sqrt(halfSq / NormSq);
            points = new[] { new FPoint(foot.X - b * half, foot.Y + a * half), new FPoint(foot.X + b * half, foot.Y - a * half) };
            return true;
        }
    }
}
