using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// A line segment from Start to End, with points along it named by a parameter (0 at Start, 1 at End).
    /// </summary>
    public struct LineSegment2
    {
        public Vector2 Start;
        public Vector2 End;

        public LineSegment2(Vector2 start, Vector2 end)
        {
            Start = start;
            End = end;
        }

        public LineSegment2(double startX, double startY, double endX, double endY)
            : this(new Vector2(startX, startY), new Vector2(endX, endY))
        {
        }

        public Vector2 Direction => End - Start;

        /// <summary>Scales both end points component by component.</summary>
        public static LineSegment2 operator *(LineSegment2 segment, Vector2 scale) => new LineSegment2(segment.Start * scale, segment.End * scale);
        public double LengthSquare => Direction.MagnitudeSquare;
        public double Length => Direction.Magnitude;
        public bool IsZeroLength => LengthSquare == 0.0;

        public Vector2 GetParameterPoint(double parameter) => Start + Direction * parameter;

        /// <summary>
        /// The point at the parameter along the segment, moved by the offset to the left of its
        /// direction.
        /// </summary>
        public Vector2 CalculatePerpendicularPoint(double parameter, double perpendicularOffset)
        {
            return GetParameterPoint(parameter) + UnitNormal() * perpendicularOffset;
        }

        /// <summary>The segment moved by the offset to the left of its direction.</summary>
        public LineSegment2 CreateParallel(double offset)
        {
            Vector2 shift = UnitNormal() * offset;
            return new LineSegment2(Start + shift, End + shift);
        }

        /// <summary>
        /// The parameter of the point's foot on the infinite line and the point's distance from it;
        /// false (parameter 0) for a segment of no length.
        /// </summary>
        public bool DeriveParameterFromPerpPoint(Vector2 point, out double parameter, out double perpendicularDistance)
        {
            double lengthSquare = LengthSquare;
            parameter = lengthSquare == 0.0 ? 0.0 : (point - Start).Dot(Direction) / lengthSquare;
            perpendicularDistance = point.Distance(GetParameterPoint(parameter));
            return lengthSquare != 0.0;
        }

        public double CalculateDistanceToPoint(Vector2 point)
        {
            double lengthSquare = LengthSquare;
            double parameter = lengthSquare == 0.0 ? 0.0 : Math.Max(0.0, Math.Min(1.0, (point - Start).Dot(Direction) / lengthSquare));
            return point.Distance(GetParameterPoint(parameter));
        }

        public bool IsPointOnSegment(Vector2 point, double tolerance) => CalculateDistanceToPoint(point) <= tolerance;

        public bool IsNearEqual(LineSegment2 other, double tolerance) => Start.IsNearEqual(other.Start, tolerance) && End.IsNearEqual(other.End, tolerance);

        /// <summary>True when both segments lie on one infinite line.</summary>
        public bool IsColinear(LineSegment2 other)
        {
            const double tolerance = 1.0e-6;
            double length = Length;
            if (length == 0.0) return false;
            return Math.Abs(Direction.Determinant(other.Start - Start)) / length <= tolerance
                && Math.Abs(Direction.Determinant(other.End - Start)) / length <= tolerance;
        }

        /// <summary>The intersection of the two infinite lines through the segments; false for parallel lines.</summary>
        public bool InfiniteIntersection(LineSegment2 other, ref Vector2 intersection)
        {
            double parameter = 0.0, otherParameter = 0.0;
            if (!TryIntersect(other, ref parameter, ref otherParameter)) return false;
            intersection = GetParameterPoint(parameter);
            return true;
        }

        /// <summary>The intersection of the infinite line through the segment with the line; false for parallel lines.</summary>
        public bool InfiniteIntersection(LineEquation2 line, ref Vector2 intersection)
        {
            var own = new LineEquation2(Start, End);
            return own.IsInitialised && own.TryGetIntersection(line, ref intersection);
        }

        /// <summary>
        /// The parameters at which the two segments cross; true only where the crossing lies on both.
        /// </summary>
        public bool Intersection(LineSegment2 other, ref double parameter, ref double otherParameter)
        {
            return TryIntersect(other, ref parameter, ref otherParameter)
                && parameter >= 0.0 && parameter <= 1.0 && otherParameter >= 0.0 && otherParameter <= 1.0;
        }

        private bool TryIntersect(LineSegment2 other, ref double parameter, ref double otherParameter)
        {
            Vector2 direction = Direction, otherDirection = other.Direction;
            double determinant = direction.Determinant(otherDirection);
            if (Math.Abs(determinant) < 1.0e-12) return false;
            Vector2 delta = other.Start - Start;
            parameter = delta.Determinant(otherDirection) / determinant;
            otherParameter = delta.Determinant(direction) / determinant;
            return true;
        }

        private Vector2 UnitNormal()
        {
            Vector2 normal = Direction.Perpendicular;
            normal.Normalise();
            return normal;
        }
    }
}
