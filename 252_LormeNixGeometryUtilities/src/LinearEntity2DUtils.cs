using System;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Static utility methods for LinearEntity2D.
    /// </summary>
    public static class LinearEntity2DUtils
    {
        /// <summary>
        /// Returns the distance between this and another linear entity.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to measure distance to.</param>
        /// <returns>The shortest positive distance to the other line.</returns>
        public static float DistanceTo(LinearEntity2D line1, LinearEntity2D line2)
        {
            // Distance between any mix of 2D lines and segments. A null or zero-length first line
            // throws InvalidOperationException; a zero-length second line throws
            // ArgumentException.
            if (line1 == null || line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector2DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            Point2D intersection;
            // Any intersection, including one only within tolerance, gives zero.
            if (IntersectWith(line1, line2, out intersection))
            {
                return 0;
            }

            // Only parallel segment pairs and segment ends past their limits are handled apart
            // from the general case below.
            bool thisIsSegment = line1.IsSegment();
            bool lineIsSegment = line2.IsSegment();
            bool checkSegmentEndPoints = false;

            Line2D thisInfiniteLine = line1.InfiniteLine();
            Line2D lineInfiniteLine = line2.InfiniteLine();

            // It's easier to calculate perpendicularity if the lines are considered as infinite
            if (IsParallelTo(thisInfiniteLine, lineInfiniteLine))
            {
                //Parallel lines
                //if either line is not a segment, calculate distance from one line to one point on the other (perpendicularly)
                if (!thisIsSegment)
                {
                    // When one side is an unbounded line, every point of the other parallel entity
                    // is equally far from it, so one point is enough.
                    return DistanceTo(thisInfiniteLine, ((LinearEntity2D)lineInfiniteLine).PointOnLine());
                }
                else if (!lineIsSegment)
                {
                    return DistanceTo(lineInfiniteLine, ((LinearEntity2D)thisInfiniteLine).PointOnLine());
                }
                // Both are parallel segments: the general solution below divides by zero, so the
                // four end-to-other-segment distances are used instead.
                checkSegmentEndPoints = true;
            }

            Point2D thisLinePoint = ((LinearEntity2D)thisInfiniteLine).PointOnLine();
            Vector2D thisLineDirection = ((LinearEntity2D)thisInfiniteLine).Direction();
            Point2D otherLinePoint = ((LinearEntity2D)lineInfiniteLine).PointOnLine();
            Vector2D otherLineDirection = ((LinearEntity2D)lineInfiniteLine).Direction();

            // Closest points of approach between the two lines
            Vector2D w0 = thisLinePoint - otherLinePoint;
            // Standard closest-approach form: sc and tc are the parameters along each direction,
            // where 0 is the start point and 1 is the point plus one direction length.
            float a = Vector2DUtils.DotProduct(thisLineDirection, thisLineDirection);
            float b = Vector2DUtils.DotProduct(thisLineDirection, otherLineDirection);
            float c = Vector2DUtils.DotProduct(otherLineDirection, otherLineDirection);
            float d = Vector2DUtils.DotProduct(thisLineDirection, w0);
            float e = Vector2DUtils.DotProduct(otherLineDirection, w0);
            // denom is zero for parallel directions, so sc and tc are not finite here; the
            // parallel branch above never reads them.
            float denom = (a * c) - (b * b);
            float sc = ((b * e) - (c * d)) / denom;
            float tc = ((a * e) - (b * d)) / denom;

            Point2D line1ClosestPointA = new Point2D(0, 0);
            Point2D line2ClosestPointA = new Point2D(0, 0);
            Point2D line1ClosestPointB = new Point2D(0, 0);
            Point2D line2ClosestPointB = new Point2D(0, 0);

            bool checkLine1Points = false;
            bool checkLine2Points = false;

            if (checkSegmentEndPoints)
            {
                LineSeg2D line1Seg = (LineSeg2D)line1;
                LineSeg2D line2Seg = (LineSeg2D)line2;
                line1ClosestPointA = line1Seg.Start;
                line1ClosestPointB = line1Seg.End;
                line2ClosestPointA = line2Seg.Start;
                line2ClosestPointB = line2Seg.End;
            }
            else
            {
                if (thisIsSegment)
                {
                    LineSeg2D line1Seg = (LineSeg2D)line1;
                    // Clamps to the nearer end when the closest-approach parameter falls outside
                    // the segment.
                    if (sc <= 0)
                    {
                        line1ClosestPointA = line1Seg.Start;
                    }
                    else if (sc >= 1)
                    {
                        line1ClosestPointA = line1Seg.End;
                    }
                    else
                    {
                        // The closest approach is inside this segment, so the distance is measured
                        // from the other entity's chosen point to this one.
                        checkLine1Points = true;
                    }
                }
                else
                {
                    checkLine1Points = true;
                }

                if (lineIsSegment)
                {
                    LineSeg2D line2Seg = (LineSeg2D)line2;
                    if (tc <= 0)
                    {
                        line2ClosestPointA = line2Seg.Start;
                    }
                    else if (tc >= 1)
                    {
                        line2ClosestPointA = line2Seg.End;
                    }
                    else
                    {
                        checkLine2Points = true;
                    }
                }
                else
                {
                    checkLine2Points = true;
                }
            }

            float minDist = 0.0f;

            // The first flag set wins, so when both entities have their closest approach inside,
            // only the line1 side is measured.
            if (checkLine1Points)
            {
                // When line2's parameter is also inside, line2ClosestPointA is still the origin
                // placeholder set above.
                minDist = DistanceTo(line1, line2ClosestPointA);
            }
            else if (checkLine2Points)
            {
                minDist = DistanceTo(line2, line1ClosestPointA);
            }
            else if (checkSegmentEndPoints)
            {
                // Parallel segments: the smallest of the four end-to-segment distances.
                minDist = Math.Min(
                    Math.Min(DistanceTo(line2, line1ClosestPointA), DistanceTo(line2, line1ClosestPointB)),
                    Math.Min(DistanceTo(line1, line2ClosestPointA), DistanceTo(line1, line2ClosestPointB)));
            }
            else
            {
                // Both sides were clamped to an end, so the nearer of the two end-to-entity
                // distances is taken.
                minDist = Math.Min(
                    DistanceTo(line1, line2ClosestPointA),
                    DistanceTo(line2, line1ClosestPointA));
            }
            return minDist;
        }

        // Part 189's form: two segments' crossing, the point handed back by reference.
        public static bool IntersectWith(this LineSeg2D line1, LineSeg2D line2, ref Point2D point)
        {
            return IntersectWith(line1, line2, out point);
        }

        /// <summary>
        /// Determines if two LinearEntity intersect, and where if they do intersect.
        /// </summary>
        /// <param name="line1">First line to test.</param>
        /// <param name="line2">Line to find intersection with.</param>
        /// <param name="point">When this method returns, contains the intersection point if its return value is greater than zero. 
        /// Otherwise, it's <see cref="Point2DUtils.Origin" />.</param>
        /// <returns>If the 2 lines intersect, returns <see langword="true"/>, otherwise, returns <see langword="false"/>.
        /// If the intersection is a single point, the value is placed in the out argument.
        /// </returns>
        public static bool IntersectWith(LinearEntity2D line1, LinearEntity2D line2, out Point2D point)
        {
            // Intersection of two 2D lines or segments. The point is only meaningful when the
            // result is true.
            if (line1 == null || line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector2DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            point = Point2DUtils.Origin;

            // Parallel or collinear entities always report no intersection, even when they
            // overlap.
            if (IsParallelTo(line1, line2))
            {
                return false;
            }

            // Cross products give line1's parameter at the crossing of the two unbounded lines.
            float denominator = Vector2DUtils.CrossProduct(line1.Direction(), line2.Direction());
            float numerator = Vector2DUtils.CrossProduct(line2.PointOnLine() - line1.PointOnLine(), line2.Direction());

            // When line1's base point already lies on line2's line, within the distance
            // tolerance, it is used directly and the division is skipped.
            if (IsOn(line2.InfiniteLine(), line1.PointOnLine()))
            {
                point = line1.PointOnLine();
            }
            else
            {
                float parameter = numerator / denominator;
                point = line1.PointOnLine() + parameter * line1.Direction();
            }

            // The crossing of the unbounded lines must also fall within any segment bounds,
            // checked with the near-zero tolerance.
            if (IsOn(line1, point) && IsOn(line2, point))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// <para>Calculates the parameter of the vector representing this line, that scales this line's direction vector to the point closest to the given point.</para>
        /// </summary>
        /// <param name="line">Line.</param>
        /// <param name="point">Point</param>
        /// <returns>Returns the scaling parameter, where 1.0 is the Direction Vector's length.</returns>
        public static float ParameterOf(LinearEntity2D line, Point2D point)
        {
            // Returns the projection length of the point onto the direction divided by that
            // direction's length, so 1 is one full direction length; e.g. direction (2, 0) and
            // point (1, 0) from the base give 0.5.
            if (Vector2DUtils.IsZeroLength(line.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }

            Vector2D v = point - line.PointOnLine();
            Vector2D normVector = Vector2DUtils.Normal(line.Direction());
            return Vector2DUtils.DotProduct(v, normVector)/ line.Direction().Length;
        }

        /// <summary>
        /// Determines if the given line is colinear (collinear) with this one.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to compare</param>
        /// <returns>If the given line is colinear (collinear) with this, returns <see langword="true"/>; otherwise, returns <see langword="false"/>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name ="line2"/> is <see langword="null"/>.</exception>
        public static bool IsColinearWith(LinearEntity2D line1, LinearEntity2D line2)
        {
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector2DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            // The other entity's base point must lie on this entity's unbounded line, and the
            // directions must be parallel.
            return IsOn(line1.InfiniteLine(), line2.PointOnLine()) && Vector2DUtils.IsParallelTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Determines if this linear line is perpendicular to another linear line.
        /// </summary>
        /// <param name="line1">This linear line.</param>
        /// <param name="line2">Other line you wish to compare for perpendicularity to this line.</param>
        /// <returns>If this line is perpendicular to the other line, the function return <b>true</b>; otherwise, 
        /// <b>false</b>.
        /// </returns>
        public static bool IsPerpendicularTo(LinearEntity2D line1, LinearEntity2D line2)
        {
            if (line1 == null ||  line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector2DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            return Vector2DUtils.IsPerpendicularTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Determines if this given line is parallel to another linear entity.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Other line you wish to compare for parallelism.</param>
        /// <returns>If this line is parallel to the other line, the function return <b>true</b>; otherwise, 
        /// <b>false</b>.
        /// </returns>
        public static bool IsParallelTo(LinearEntity2D line1, LinearEntity2D line2)
        {
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector2DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            return Vector2DUtils.IsParallelTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Returns the unsigned distance between this line and a point. Should always be positive.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="point">Point to measure distance</param>
        /// <returns>Distance between this line and a point.</returns>
        public static float DistanceTo(LinearEntity2D line1, Point2D point)
        {
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }

            return Point2DUtils.DistanceTo(point, ClosestPointTo(line1, point));
        }

        /// <summary>
        /// Returns the point on this linear entity that is closest to the given point.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="point">Point to determine the closest position on the linear entity.</param>
        /// <returns>Point on this linear entity that is closest to the given point.</returns>
        public static Point2D ClosestPointTo(LinearEntity2D line1, Point2D point)
        {
            // The point is projected onto the unit direction; segments clamp to the start below
            // zero and to start plus direction past the length.
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }

            Vector2D v = point - line1.PointOnLine();
            Vector2D normVector = Vector2DUtils.Normal(line1.Direction());
            float distance = Vector2DUtils.DotProduct(v, normVector);

            if (line1.IsSegment() && (distance < 0))
            {
                return line1.PointOnLine();
            }
            if (line1.IsSegment())
            {
                // For a segment of direction (3, 4), a projection of 7 is past its length 5, so
                // the end point is returned.
                if (distance > line1.Direction().Length)
                {
                    return line1.PointOnLine() + line1.Direction();
                }
            }

            return line1.PointOnLine() + (distance * normVector);
        }

        /// <summary>
        /// Determines if a given point is on the linear entity.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="point">Point to check for the relationship with the linear entity.</param>
        /// <returns>If the distance from the point to the linear entity is near zero, returns <see langword="true"/>, otherwise, returns <see langword="false"/>.
        /// </returns>
        public static bool IsOn(LinearEntity2D line1, Point2D point)
        {
            if (Vector2DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }
            // Uses the distance to the clamped closest point, so for a segment a point on the line
            // beyond its ends is not on it.
            return Tolerance.IsNearZero(DistanceTo(line1, point));
        }
    }
}
