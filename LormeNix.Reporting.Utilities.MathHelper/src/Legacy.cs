using System;
using System.Linq;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// The older plane geometry routines: lines in normal form (<see cref="LineEquation2"/>),
    /// segments given by their end points and polygons given by their vertices and count. A routine
    /// that builds a result writes it into its first (ref) argument; those that can fail return
    /// a count or a flag (0 or false when nothing was found).
    /// </summary>
    public static partial class Legacy
    {
        public const double DefaultTolerance = 1.0e-3;

        /// <summary>The quadrant that a line's direction points into.</summary>
        public enum Quadrant
        {
            Unknown,
            Quad1,
            Quad2,
            Quad3,
            Quad4,
        }

        /// <summary>An affine transformation that mirrors and rotates frame geometry, starting as the identity.</summary>
        public class TransformationMatrix2 : Matrix2
        {
            /// <summary>Follows the transformation with a mirror about the Y axis (x becomes -x).</summary>
            public void CreateMirrorAboutY() => Append(-1.0, 0.0, 0.0, 1.0, 0.0, 0.0);

            /// <summary>Follows the transformation with a rotation by the angle (radians) about the origin.</summary>
            public void CreateRotation(double angle)
            {
                double cos = Math.Cos(angle), sin = Math.Sin(angle);
                Append(cos, -sin, sin, cos, 0.0, 0.0);
            }
        }

        #region Points and segments

        public static double GetDistPointPoint(Vector2 first, Vector2 second) => first.Distance(second);

        public static double GetDistPointPoint2(Vector2 first, Vector2 second) => first.Distance(second);

        public static bool AreSamePoint(Vector2 first, Vector2 second, double tolerance) => first.Distance(second) <= tolerance;

        public static void CalcMidpoint(ref Vector2 result, Vector2 first, Vector2 second) => result = (first + second) / 2.0;

        /// <summary>The point at the distance from <paramref name="from"/> towards <paramref name="towards"/>.</summary>
        public static void ShiftPointAlongLine(ref Vector2 result, Vector2 from, Vector2 towards, double distance)
        {
            Vector2 direction = towards - from;
            direction.Normalise();
            result = from + direction * distance;
        }

        public static void SetPointDistFromLsegStart(ref Vector2 result, double distance, Vector2 start, Vector2 end) => ShiftPointAlongLine(ref result, start, end, distance);

        /// <summary>The angle (radians, 0 to 2 pi) of the direction from start to end.</summary>
        public static double GetLsegAngle(Vector2 start, Vector2 end)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            return angle < 0.0 ? angle + 2.0 * Math.PI : angle;
        }

        /// <summary>As <see cref="GetLsegAngle"/>, with a direction within the tolerance of an axis taken as on it.</summary>
        public static double GetLsegAngle2(Vector2 start, Vector2 end, double tolerance)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y;
            if (Math.Abs(dx) <= tolerance) return dy >= 0.0 ? Math.PI / 2.0 : 3.0 * Math.PI / 2.0;
            if (Math.Abs(dy) <= tolerance) return dx >= 0.0 ? 0.0 : Math.PI;
            return GetLsegAngle(start, end);
        }

        public static double GetLsegDistFromPoint(Vector2 start, Vector2 end, Vector2 point) => new LineSegment2(start, end).CalculateDistanceToPoint(point);

        public static bool IsPointOnLseg(Vector2 point, Vector2 start, Vector2 end, double tolerance = DefaultTolerance) => GetLsegDistFromPoint(start, end, point) <= tolerance;

        public static bool IsPointBetweenPoints(Vector2 point, Vector2 start, Vector2 end, double tolerance) => IsPointOnLseg(point, start, end, tolerance);

        public static double GetLsegDistAbovePoint(Vector2 start, Vector2 end, Vector2 point)
        {
            var line = new LineEquation2();
            return CalcLinePointPoint2(ref line, start, end) > 0 ? GetLineDistAbovePoint(line, point) : 0.0;
        }

        /// <summary>True when the segments cross or come within the tolerance of each other.</summary>
        public static bool DoesLsegTouchLseg(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, double tolerance)
        {
            double parameter = 0.0, otherParameter = 0.0;
            if (new LineSegment2(a1, a2).Intersection(new LineSegment2(b1, b2), ref parameter, ref otherParameter)) return true;
            return GetLsegDistFromPoint(a1, a2, b1) <= tolerance || GetLsegDistFromPoint(a1, a2, b2) <= tolerance
                || GetLsegDistFromPoint(b1, b2, a1) <= tolerance || GetLsegDistFromPoint(b1, b2, a2) <= tolerance;
        }

        public static bool IntersectLsegLseg(ref Vector2 intersection, Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
        {
            var first = new LineSegment2(a1, a2);
            double parameter = 0.0, otherParameter = 0.0;
            if (!first.Intersection(new LineSegment2(b1, b2), ref parameter, ref otherParameter)) return false;
            intersection = first.GetParameterPoint(parameter);
            return true;
        }

        /// <summary>True when the segments lie on one line and share a stretch longer than the tolerance.</summary>
        public static bool LineSegOverlap(LineSegment2 first, LineSegment2 second, double tolerance)
        {
            var line = new LineEquation2();
            if (CalcLinePointPoint2(ref line, first.Start, first.End) == 0) return false;
            if (Math.Abs(line.SignedDistance(second.Start)) > tolerance || Math.Abs(line.SignedDistance(second.End)) > tolerance) return false;
            Vector2 direction = line.Direction;
            double a1 = direction.Dot(first.Start), a2 = direction.Dot(first.End);
            double b1 = direction.Dot(second.Start), b2 = direction.Dot(second.End);
            double overlap = Math.Min(Math.Max(a1, a2), Math.Max(b1, b2)) - Math.Max(Math.Min(a1, a2), Math.Min(b1, b2));
            return overlap > tolerance;
        }

        #endregion

        #region Lines

        /// <summary>The line through two points; 0 when the points coincide.</summary>
        public static int CalcLinePointPoint2(ref LineEquation2 line, Vector2 first, Vector2 second)
        {
            if (first == second) return 0;
            line = new LineEquation2(first, second);
            return 1;
        }

        public static int CalcLinePointPoint2D(ref LineEquation2 line, Vector2 first, Vector2 second) => CalcLinePointPoint2(ref line, first, second);

        /// <summary>The line through two points; 0 when they lie within the tolerance of each other.</summary>
        public static int CalcLinePointPoint(ref LineEquation2 line, Vector2 first, Vector2 second, double tolerance = 0.0)
        {
            if (first.Distance(second) <= tolerance) return 0;
            return CalcLinePointPoint2(ref line, first, second);
        }

        /// <summary>The line through the point at the angle (radians) to the X axis.</summary>
        public static void CalcLinePointAngle(ref LineEquation2 line, Vector2 point, double angle, double tolerance)
        {
            line = new LineEquation2(point, point + new Vector2(Math.Cos(angle), Math.Sin(angle)));
        }

        public static void CalcLineVert(ref LineEquation2 line, double x) => line = LineEquation2.CreateVerticalLine(x);

        public static void CalcLineHorz(ref LineEquation2 line, double y) => line = LineEquation2.CreateHorizontalLine(y);

        /// <summary>
        /// The line perpendicular to <paramref name="line"/> through the point, moved by the offset
        /// along the line's direction.
        /// </summary>
        public static void CalcLinePerpPoint(ref LineEquation2 result, LineEquation2 line, Vector2 point, double offset = 0.0)
        {
            Vector2 direction = line.Direction;
            Vector2 through = point + direction * offset;
            result = new LineEquation2(direction.X, direction.Y, -(direction.X * through.X + direction.Y * through.Y));
            result.Normalise();
        }

        public static void CalcLinePerpPointD(ref LineEquation2 result, LineEquation2 line, Vector2 point, double offset) => CalcLinePerpPoint(ref result, line, point, offset);

        /// <summary>The line perpendicular to the segment from the first point to the second, through the second.</summary>
        public static void CalcLinePerpPoint(ref LineEquation2 result, Vector2 first, Vector2 second)
        {
            var line = new LineEquation2(first, second);
            CalcLinePerpPoint(ref result, line, second);
        }

        public static void CalcLineParallelPoint(ref LineEquation2 result, LineEquation2 line, Vector2 point) => result = line.CreateParallelThroughPoint(point);

        /// <summary>The line parallel to <paramref name="line"/> and the distance above it.</summary>
        public static void CalcLineAbove(ref LineEquation2 result, LineEquation2 line, double distance)
        {
            result = line;
            result.Normalise();
            result.Distance -= distance;
        }

        /// <summary>The line at the fraction of the way from the first line to the second.</summary>
        public static void CalcLineDivision(ref LineEquation2 result, LineEquation2 first, LineEquation2 second, double fraction)
        {
            first.Normalise();
            second.Normalise();
            if (first.Alpha * second.Alpha + first.Beta * second.Beta < 0.0)
            {
                second = new LineEquation2(-second.Alpha, -second.Beta, -second.Distance);
            }
            result = new LineEquation2(first.Alpha + (second.Alpha - first.Alpha) * fraction,
                                       first.Beta + (second.Beta - first.Beta) * fraction,
                                       first.Distance + (second.Distance - first.Distance) * fraction);
            result.Normalise();
        }

        /// <summary>The distance of the line above the point (negative when the line is below it).</summary>
        public static double GetLineDistAbovePoint(LineEquation2 line, Vector2 point)
        {
            line.Normalise();
            return -line.SignedDistance(point);
        }

        /// <summary>The distance of the first line above the second, measured from a point on the second.</summary>
        public static double GetLineDistAbove(LineEquation2 line, LineEquation2 other)
        {
            other.Normalise();
            var pointOnOther = new Vector2(-other.Alpha * other.Distance, -other.Beta * other.Distance);
            return GetLineDistAbovePoint(line, pointOnOther);
        }

        /// <summary>The angle (radians) of the line's direction, from -pi/2 to pi/2.</summary>
        public static double GetLineAngle(LineEquation2 line)
        {
            line.Normalise();
            double angle = Math.Atan2(-line.Alpha, line.Beta);
            return angle <= -Math.PI / 2.0 ? angle + Math.PI : angle;
        }

        /// <summary>True when the line is within the tolerance (degrees) of vertical.</summary>
        public static bool IsLineVert(LineEquation2 line, double tolerance)
        {
            double fromVertical = Math.Abs(Math.Abs(Angle.RadiansToDegrees(GetLineAngle(line))) - 90.0);
            return fromVertical <= tolerance;
        }

        public static bool IsPointOnLine(Vector2 point, LineEquation2 line, double tolerance = DefaultTolerance)
        {
            line.Normalise();
            return Math.Abs(line.SignedDistance(point)) <= tolerance;
        }

        public static bool AreLinesParallel(LineEquation2 first, LineEquation2 second, double tolerance)
        {
            first.Normalise();
            second.Normalise();
            return Math.Abs(first.Alpha * second.Beta - first.Beta * second.Alpha) <= tolerance;
        }

        public static bool AreLinesColinear(LineEquation2 first, LineEquation2 second, double tolerance) => AreLinesColinear4(first, second, tolerance, tolerance);

        /// <summary>Parallel within the angle tolerance and no further apart than the distance tolerance.</summary>
        public static bool AreLinesColinear4(LineEquation2 first, LineEquation2 second, double angleTolerance, double distanceTolerance)
        {
            return AreLinesParallel(first, second, angleTolerance) && Math.Abs(GetLineDistAbove(first, second)) <= distanceTolerance;
        }

        public static bool IntersectLines(ref Vector2 intersection, LineEquation2 first, LineEquation2 second) => first.TryGetIntersection(second, ref intersection);

        /// <summary>The crossing of the line and the segment; false when it lies outside the segment or they are parallel.</summary>
        public static bool IntersectLineLseg(ref Vector2 intersection, Vector2 start, Vector2 end, LineEquation2 line)
        {
            line.Normalise();
            double startDistance = line.SignedDistance(start), endDistance = line.SignedDistance(end);
            if (startDistance == endDistance || startDistance * endDistance > 0.0) return false;
            double parameter = startDistance / (startDistance - endDistance);
            intersection = start + (end - start) * parameter;
            return true;
        }

        public static void ProjectPointOnLine(Vector2 point, LineEquation2 line, ref Vector2 result) => result = PerpendicularProjectionOntoLine(point, line);

        public static Vector2 PerpendicularProjectionOntoLine(Vector2 point, LineEquation2 line)
        {
            line.Normalise();
            double distance = line.SignedDistance(point);
            return new Vector2(point.X - line.Alpha * distance, point.Y - line.Beta * distance);
        }

        public static Quadrant ConvertLineToQuadrant(LineEquation2 line)
        {
            if (!line.IsInitialised) return Quadrant.Unknown;
            Vector2 direction = line.Direction;
            if (direction.X >= 0.0) return direction.Y >= 0.0 ? Quadrant.Quad1 : Quadrant.Quad4;
            return direction.Y >= 0.0 ? Quadrant.Quad2 : Quadrant.Quad3;
        }

        #endregion

        #region Polygons

        /// <summary>True when the point lies inside the polygon of the first <paramref name="count"/> vertices (even-odd rule).</summary>
        public static bool IsPointInPolygon(Vector2 point, Vector2Collection points, int count)
        {
            bool inside = false;
            for (int index = 0, previous = count - 1; index < count; previous = index++)
            {
                Vector2 a = points[index], b = points[previous];
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        public static bool IsPointInOrOnPolygon(Vector2 point, Vector2Collection points, int count)
        {
            for (int index = 0; index < count; ++index)
            {
                if (IsPointOnLseg(point, points[index], points[(index + 1) % count])) return true;
            }
            return IsPointInPolygon(point, points, count);
        }

        public static bool IsPointInConcavePolygon(Vector2Collection points, int count, Vector2 point, bool includeEdges)
        {
            return includeEdges ? IsPointInOrOnPolygon(point, points, count) : IsPointInPolygon(point, points, count);
        }

        /// <summary>
        /// The points where the line crosses the polygon's edges, sorted along the line's direction,
        /// with crossings within the tolerance of each other counted once.
        /// </summary>
        public static int IntersectLineWithPolygon(out Vector2Collection intersections, LineEquation2 line, Vector2Collection points, int count, double tolerance)
        {
            intersections = new Vector2Collection();
            for (int index = 0; index < count; ++index)
            {
                Vector2 crossing = Vector2.Origin;
                if (IntersectLineLseg(ref crossing, points[index], points[(index + 1) % count], line)
                    && !intersections.Any(p => p.Distance(crossing) <= tolerance))
                {
                    intersections.Add(crossing);
                }
            }
            Vector2 direction = line.Direction;
            intersections.Sort((a, b) => direction.Dot(a).CompareTo(direction.Dot(b)));
            return intersections.Count;
        }

        public static void RotatePolygon(Vector2Collection points, int count, double angle) => RotatePolygonAboutPoint(points, count, Vector2.Origin, angle);

        public static void RotatePolygonAboutPoint(Vector2Collection points, int count, Vector2 centre, double angle)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int index = 0; index < count; ++index)
            {
                Vector2 delta = points[index] - centre;
                points[index] = new Vector2(centre.X + delta.X * cos - delta.Y * sin, centre.Y + delta.X * sin + delta.Y * cos);
            }
        }

        public static bool PolygonOverlap(Polygon first, Polygon second) => first.IsOverlapping(second);

        public static bool PolygonOverlap(Vector2Collection first, Vector2Collection second) => new Polygon(first).IsOverlapping(new Polygon(second));

        /// <summary>The part of the polygon on or above the line (below when <paramref name="keepAbove"/> is false).</summary>
        public static Vector2Collection ClipToLine(Vector2Collection points, LineEquation2 line, bool keepAbove = true)
        {
            line.Normalise();
            double sense = keepAbove ? 1.0 : -1.0;
            var result = new Vector2Collection();
            for (int index = 0; index < points.Count; ++index)
            {
                Vector2 current = points[index], next = points[(index + 1) % points.Count];
                double currentSide = sense * line.SignedDistance(current), nextSide = sense * line.SignedDistance(next);
                if (currentSide >= 0.0) result.Add(current);
                if ((currentSide < 0.0) != (nextSide < 0.0))
                {
                    result.Add(current + (next - current) * (currentSide / (currentSide - nextSide)));
                }
            }
            return result;
        }

        public static Vector2Collection ClipToLine(Vector2Collection points, LineSegment2 segment)
        {
            return ClipToLine(points, new LineEquation2(segment.Start, segment.End), true);
        }

        /// <summary>Clips the polygon's first <paramref name="count"/> vertices to the line; the number of vertices left.</summary>
        public static int ClipPolygonOnLine(LineEquation2 line, Vector2Collection points, int count, ref Vector2Collection clipped)
        {
            clipped = ClipToLine(new Vector2Collection(points.Take(count)), line, true);
            return clipped.Count;
        }

        #endregion
    }
}
