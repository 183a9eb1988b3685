using System;
using Daldaren.Shared;

namespace Daldaren.Geometry
{
    // Members that part 080's members call (MemberInfo, MemberCalculator, the member's solid).
    public partial class LineEq
    {
        /// <summary>
        /// The degenerate line 0 = 0, to be replaced by a real one.
        /// </summary>
        public LineEq() : this(0, 0, 0)
        {
        }

        /// <summary>
        /// The line through the point at the angle (radians) to the x-axis, running that way.
        /// </summary>
        public LineEq(FPoint point, float angle)
            : this(point, new FPoint(point.X + (float)Math.Cos(angle), point.Y + (float)Math.Sin(angle)))
        {
        }

        public static LineEq NewInstance(LineEq line)
        {
            return new LineEq(line);
        }

        public static LineEq NewInstance(LineSeg lineSeg)
        {
            return new LineEq(lineSeg);
        }

        public static LineEq NewInstance(float a, float b, float c)
        {
            return new LineEq(a, b, c);
        }

        /// <summary>
        /// The unit direction the line runs in (its normal (A, B) turned a quarter to the right).
        /// </summary>
        public FPoint LineDirection
        {
            get
            {
                float norm = (float)Math.Sqrt(NormSq);
                return norm > 0 ? new FPoint(b / norm, -a / norm) : new FPoint(0, 0);
            }
        }

        /// <summary>
        /// Which side of the line the point is on: A*x + B*y + C, positive on the normal's side.
        /// </summary>
        public float Fsign(FPoint point)
        {
            return Evaluate(point);
        }

        /// <summary>
        /// The distance between this line and a parallel one.
        /// </summary>
        public float ParallelDist(LineEq line)
        {
            return line.Distance(Project(new FPoint(0, 0)));
        }

        public bool IsPerpendicular(LineEq line)
        {
            return IsPerpendicular(line, Units.ToleranceAngleInRadians);
        }

        /// <summary>Perpendicular within the given angle tolerance (in radians).</summary>
        public bool IsPerpendicular(LineEq line, float tolerance)
        {
            return Math.Abs(Angle(line) - Math.PI / 2) <= tolerance;
        }

        /// <summary>
        /// The segment of the given length along the line from the start point.
        /// </summary>
        public LineSeg GetASegment(FPoint start, float length)
        {
            FPoint direction = LineDirection;
            return new LineSeg(start, new FPoint(start.X + direction.X * length, start.Y + direction.Y * length));
        }
    }
}
