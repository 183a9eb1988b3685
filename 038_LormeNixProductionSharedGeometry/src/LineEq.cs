using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// The infinite line A x + B y + C = 0. A line made from two points runs from the first to the
    /// second; its normal (A, B) points to the left of that direction.
    /// </summary>
    public partial class LineEq
    {
        public LineEq(float a, float b, float c)
        {
            A = a;
            B = b;
            C = c;
        }

        public LineEq(FPoint point0, FPoint point1)
            : this(point0.Y - point1.Y, point1.X - point0.X, -(((point0.Y - point1.Y) * point0.X) + ((point1.X - point0.X) * point0.Y)))
        {
        }

        public LineEq(LineSeg lineSeg) : this(lineSeg[0], lineSeg[1])
        {
        }

        public LineEq(LineEq line) : this(line.A, line.B, line.C)
        {
        }

        public float A { get; set; }

        public float B { get; set; }

        public float C { get; set; }

        private float NormalLength => (float)Math.Sqrt((A * A) + (B * B));

        /// <summary>A x + B y + C at the point: zero on the line, positive on the normal's side.</summary>
        public float Evaluate(FPoint point)
        {
            return (A * point.X) + (B * point.Y) + C;
        }

        public float Distance(FPoint point)
        {
            return Math.Abs(Evaluate(point)) / NormalLength;
        }

        public float DistanceSq(FPoint point)
        {
            float value = Evaluate(point);
            return (value * value) / ((A * A) + (B * B));
        }

        /// <summary>The foot of the perpendicular from the point to the line.</summary>
        public FPoint Project(FPoint point)
        {
            float t = Evaluate(point) / ((A * A) + (B * B));
            return new FPoint(point.X - (A * t), point.Y - (B * t));
        }

        /// <summary>The segment whose ends are the projections of the segment's ends.</summary>
        public LineSeg Project(LineSeg lineSeg)
        {
            return new LineSeg(Project(lineSeg[0]), Project(lineSeg[1]));
        }

        /// <summary>The line through the point at right angles to this one.</summary>
        public LineEq Perpendicular(FPoint point)
        {
            return new LineEq(B, -A, -((B * point.X) - (A * point.Y)));
        }

        /// <summary>The parallel line through the point.</summary>
        public LineEq ParallelPoint(FPoint point)
        {
            return new LineEq(A, B, -((A * point.X) + (B * point.Y)));
        }

        /// <summary>The parallel line the distance away on the normal's (left) side.</summary>
        public LineEq ParallelDis(float dist)
        {
            return new LineEq(A, B, C - (dist * NormalLength));
        }

        /// <summary>The parallel line the distance away: positive to the right, negative to the left.</summary>
        public LineEq ParallelVectorDis(float dist)
        {
            return new LineEq(A, B, C + (dist * NormalLength));
        }

        /// <summary>The crossing point with another line; false for parallel lines.</summary>
        public bool Intersect(LineEq line, out FPoint point)
        {
            float det = (A * line.B) - (line.A * B);
            if (Math.Abs(det) < float.Epsilon)
            {
                point = null;
                return false;
            }

            point = new FPoint(((B * line.C) - (line.B * C)) / det, ((C * line.A) - (line.C * A)) / det);
            return true;
        }

        /// <summary>The crossing point with another line; null for parallel lines.</summary>
        public FPoint Intersect(LineEq line)
        {
            Intersect(line, out FPoint point);
            return point;
        }

        /// <summary>The points where the line meets the circle: none, one or two.</summary>
        public bool IntersectsCircle(FPoint center, float radius, out FPoint[] points)
        {
            FPoint foot = Project(center);
            float distSq = DistanceSq(center);
            float radiusSq = radius * radius;
            if (distSq > radiusSq)
            {
                points = new FPoint[0];
                return false;
            }

            float half = (float)Math.Sqrt(radiusSq - distSq);
            if (half == 0.0f)
            {
                points = new[] { foot };
                return true;
            }

            float ux = B / NormalLength;
            float uy = -A / NormalLength;
            points = new[] { new FPoint(foot.X - (ux * half), foot.Y - (uy * half)), new FPoint(foot.X + (ux * half), foot.Y + (uy * half)) };
            return true;
        }

        /// <summary>The angle of the line's direction to the x-axis, in (-pi, pi].</summary>
        public float FindAngleToHorizontal()
        {
            return (float)Math.Atan2(-A, B);
        }

        /// <summary>Whether both lines are one line running the same way, within the angle tolerance.</summary>
        public bool EquivalentLine(LineEq line, float angleTolerance)
        {
            double difference = Math.Abs(FindAngleToHorizontal() - line.FindAngleToHorizontal());
            difference = Math.Min(difference, (2.0 * Math.PI) - difference);
            return difference <= angleTolerance && line.Distance(GetASegment()[0]) <= Tolerance.Distance;
        }

        /// <summary>Whether both lines are one line, running either way.</summary>
        public bool EquivalentLine2(LineEq line, float angleTolerance)
        {
            return EquivalentLine(line, angleTolerance) || EquivalentLine(new LineEq(-line.A, -line.B, -line.C), angleTolerance);
        }

        /// <summary>A unit-length segment of the line, from its point nearest the origin along its direction.</summary>
        public LineSeg GetASegment()
        {
            FPoint start = Project(new FPoint(0.0f, 0.0f));
            return new LineSeg(start, new FPoint(start.X + (B / NormalLength), start.Y - (A / NormalLength)));
        }
    }
}
