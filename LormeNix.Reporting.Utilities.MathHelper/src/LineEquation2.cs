using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// An infinite line in normal form: Alpha * x + Beta * y + Distance = 0, with (Alpha, Beta) the
    /// unit normal. A normalised line has its normal pointing up (Beta &gt; 0), or right for a
    /// vertical line, so the signed distance of a point is positive above the line.
    /// </summary>
    public struct LineEquation2
    {
        public double Alpha;
        public double Beta;
        public double Distance;

        public LineEquation2(double alpha, double beta, double distance)
        {
            Alpha = alpha;
            Beta = beta;
            Distance = distance;
        }

        /// <summary>The line through two points; coincident points give an uninitialised line.</summary>
        public LineEquation2(Vector2 first, Vector2 second)
        {
            Alpha = first.Y - second.Y;
            Beta = second.X - first.X;
            Distance = -(Alpha * first.X + Beta * first.Y);
            Normalise();
        }

        public bool IsInitialised => Alpha != 0.0 || Beta != 0.0;

        /// <summary>The direction along the line (the normal turned a quarter turn clockwise).</summary>
        public Vector2 Direction => new Vector2(Beta, -Alpha);

        /// <summary>Scales the equation to a unit normal pointing up, or right for a vertical line.</summary>
        public void Normalise()
        {
            double length = Math.Sqrt(Alpha * Alpha + Beta * Beta);
            if (length == 0.0) return;
            if (Beta < 0.0 || (Beta == 0.0 && Alpha < 0.0)) length = -length;
            Alpha /= length;
            Beta /= length;
            Distance /= length;
        }

        /// <summary>The signed distance of the point from the line, positive on the normal's side.</summary>
        public double SignedDistance(Vector2 point) => Alpha * point.X + Beta * point.Y + Distance;

        public static LineEquation2 CreateVerticalLine(double x) => new LineEquation2(1.0, 0.0, -x);

        public static LineEquation2 CreateHorizontalLine(double y) => new LineEquation2(0.0, 1.0, -y);

        public LineEquation2 CreateParallelThroughPoint(Vector2 point) => new LineEquation2(Alpha, Beta, -(Alpha * point.X + Beta * point.Y));

        /// <summary>The parallel line moved by the offset along the normal.</summary>
        public LineEquation2 CreateParallelLine(double offset) => new LineEquation2(Alpha, Beta, Distance - offset);

        public bool TryGetIntersection(LineEquation2 other, ref Vector2 intersection)
        {
            double determinant = Alpha * other.Beta - Beta * other.Alpha;
            if (Math.Abs(determinant) < 1.0e-12) return false;
            intersection = new Vector2((Beta * other.Distance - other.Beta * Distance) / determinant,
                                       (other.Alpha * Distance - Alpha * other.Distance) / determinant);
            return true;
        }

        public static bool IntersectLines(out Vector2 intersection, LineEquation2 first, LineEquation2 second)
        {
            intersection = Vector2.Origin;
            return first.TryGetIntersection(second, ref intersection);
        }

        public static void CalcLinePointAngle(out LineEquation2 line, Vector2 point, double angle, double tolerance)
        {
            line = new LineEquation2();
            Legacy.CalcLinePointAngle(ref line, point, angle, tolerance);
        }

        public static int IntersectLineWithPolygon(out Vector2Collection intersections, LineEquation2 line, Vector2Collection points, int count, double tolerance)
        {
            return Legacy.IntersectLineWithPolygon(out intersections, line, points, count, tolerance);
        }

        public static double GetLineDistAbovePoint(LineEquation2 line, Vector2 point) => Legacy.GetLineDistAbovePoint(line, point);

        public override string ToString() => $"{Alpha}x + {Beta}y + {Distance} = 0";
    }
}
