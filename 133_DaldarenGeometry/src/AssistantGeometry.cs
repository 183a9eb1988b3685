using System;
using System.Collections.Generic;

// Members of the points, segments and lines that part 190's input assistants call (written from
// their callers; no part declares them).
namespace Daldaren.Geometry
{
    public partial class Point3D
    {
        /// <summary>
        /// The plan point at elevation 0.
        /// </summary>
        public Point3D(FPoint pt) : this(pt, 0f)
        {
        }

        /// <summary>
        /// A new point at the origin, for a point that is set later.
        /// </summary>
        public static Point3D Empty
        {
            get { return new Point3D(); }
        }
    }

    public partial class LineSeg : ICloneable
    {
        /// <summary>
        /// Half a turn, in radians.
        /// </summary>
        public const float HalfCircle = (float)Math.PI;

        public FPoint pt1
        {
            get { return this[0]; }
            set { this[0] = value; }
        }

        public FPoint pt2
        {
            get { return this[1]; }
            set { this[1] = value; }
        }

        public object Clone()
        {
            return new LineSeg(this);
        }

        /// <summary>
        /// The segment turned by the angle (radians, counterclockwise) about its first point.
        /// </summary>
        public LineSeg AngleAdded(float angle)
        {
            float dx = pt2.X - pt1.X;
            float dy = pt2.Y - pt1.Y;
            float cos = (float)Math.Cos(angle);
            float sin = (float)Math.Sin(angle);
            return new LineSeg(pt1, new FPoint(pt1.X + dx * cos - dy * sin, pt1.Y + dx * sin + dy * cos), Tolerance);
        }
    }

    public partial class LineEq
    {
        private static readonly List<LineEq> interned = new List<LineEq>();

        /// <summary>
        /// The one shared equation equal to the given one (A, B and C the same); the given one
        /// becomes it when none is held yet.
        /// </summary>
        public static LineEq Intern(LineEq line)
        {
            if (line == null)
                return null;
            lock (interned)
            {
                LineEq held = interned.Find(l => l.A == line.A && l.B == line.B && l.C == line.C);
                if (held != null)
                    return held;
                interned.Add(line);
                return line;
            }
        }
    }

    public partial class LineEq3D
    {
        /// <summary>
        /// Where the line crosses the segment's line (as LineSeg3D.Intersect finds it).
        /// </summary>
        public bool Intersect(LineSeg3D seg3D, out Point3D point)
        {
            Point3D start = Point0();
            return new LineSeg3D(start, start + this).Intersect(seg3D, out point);
        }
    }
}
