using System;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Distance, intersection, projection and relation tests for 3D lines and segments, mirroring
    /// the 2D helpers.
    /// </summary>
    public static class LinearEntity3DUtils
    {
        /// <summary>
        /// Returns the distance between this and another linear entity.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to measure distance to.</param>
        /// <returns>The shortest positive distance to the other line.</returns>
        public static float DistanceTo(LinearEntity3D line1, LinearEntity3D line2)
        {
            // Only line2 is checked for null. A zero-length first line throws
            // InvalidOperationException; a zero-length second line throws ArgumentException.
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            Point3D intersection;
            // Any intersection within tolerance gives zero.
            if (IntersectWith(line1, line2, out intersection))
            {
                return 0;
            }

            Line3D thisInfiniteLine = line1.InfiniteLine();
            Line3D lineInfiniteLine = line2.InfiniteLine();

            // It's easier to calculate perpendicularity if the lines are considered as infinite
            if (IsParallelTo(thisInfiniteLine, lineInfiniteLine))
            {
                //Parallel lines
                if (line1.IsSegment() && line2.IsSegment())
                {
                    return Math.Min(
                        Math.Min(DistanceTo(line1, line2.PointOnLine()), DistanceTo(line1, line2.PointOnLine() + line2.Direction())),
                        Math.Min(DistanceTo(line2, line1.PointOnLine()), DistanceTo(line2, line1.PointOnLine() + line1.Direction())));
                }
                return DistanceTo(thisInfiniteLine, ((LinearEntity3D)lineInfiniteLine).PointOnLine());
            }
            
            Point3D thisLinePoint = ((LinearEntity3D)thisInfiniteLine).PointOnLine();
            Vector3D thisLineDirection = ((LinearEntity3D)thisInfiniteLine).Direction();

            Point3D otherLinePoint = ((LinearEntity3D)lineInfiniteLine).PointOnLine();
            Vector3D otherLineDirection = ((LinearEntity3D)lineInfiniteLine).Direction();

            // Closest points of approach between the two lines
            Vector3D w0 = thisLinePoint - otherLinePoint;
            float a = Vector3DUtils.DotProduct(thisLineDirection, thisLineDirection);
            float b = Vector3DUtils.DotProduct(thisLineDirection, otherLineDirection);
            float c = Vector3DUtils.DotProduct(otherLineDirection, otherLineDirection);
            float d = Vector3DUtils.DotProduct(thisLineDirection, w0);
            float e = Vector3DUtils.DotProduct(otherLineDirection, w0);
            // denom is zero only for parallel directions, which returned above, so sc and tc are
            // finite here.
            float denom = (a * c) - (b * b);
            float sc = ((b * e) - (c * d)) / denom;
            float tc = ((a * e) - (b * d)) / denom;

            LineSeg3D thisSegment = null;
            LineSeg3D lineSegment = null;

            bool thisIsSegment = line1.IsSegment();
            if (thisIsSegment)
            {
                thisSegment = (LineSeg3D)line1;
            }
            bool lineIsSegment = line2.IsSegment();
            if (lineIsSegment)
            {
                lineSegment = (LineSeg3D)line2;
            }
            // For a segment paired with an unbounded line, a parameter outside [0, 1] means the
            // nearest end gives the distance to the whole line.
            if (thisIsSegment && (!lineIsSegment))
            {
                if (sc < 0)
                {
                    return DistanceTo(line2, thisSegment.Start);
                }
                else if (sc > 1)
                {
                    return DistanceTo(line2, thisSegment.End);
                }
            }
            else if ((!thisIsSegment) && lineIsSegment)
            {
                if (tc < 0)
                {
                    return DistanceTo(line1, lineSegment.Start);
                }
                else if (tc > 1)
                {
                    return DistanceTo(line1, lineSegment.End);
                }
            }
            else if (thisIsSegment && lineIsSegment)
            {
                // When either segment's parameter is outside [0, 1], the answer is the smallest of
                // the four end-to-segment distances.
                if (sc < 0 || sc > 1 || tc < 0 || tc > 1)
                {
                    return Math.Min(
                        Math.Min(Math.Min(DistanceTo(line2, thisSegment.Start), DistanceTo(line2, thisSegment.End)),
                                 DistanceTo(line1, lineSegment.Start)),
                                 DistanceTo(line1, lineSegment.End));
                }
            }

            // Both parameters are inside their bounds, so the closest-approach points on each line
            // give the distance.
            Point3D line1ClosestPoint = thisLinePoint + (sc * thisLineDirection);
            Point3D line2ClosestPoint = otherLinePoint + (tc * otherLineDirection);

            return Point3DUtils.DistanceTo(line1ClosestPoint, line2ClosestPoint);
        }

        /// <summary>
        /// Determines if this and another line intersect, and where if they do intersect.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to find intersection with.</param>
        /// <param name="point">When this method returns, contains the intersection point if its return value is greater than zero. 
        /// Otherwise, it's <see cref="Point3DUtils.Origin" />.</param>
        /// <returns>If the 2 lines intersect, returns <see langword="true"/>, otherwise, returns <see langword="false"/>.
        /// If the intersection is a single point, the value is placed in the out argument.
        /// </returns>
        public static bool IntersectWith(LinearEntity3D line1, LinearEntity3D line2, out Point3D point)
        {
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            point = Point3DUtils.Origin;
            // The cross product of the directions is zero for parallel lines, which always report
            // no intersection.
            Vector3D denominator = Vector3DUtils.CrossProduct(line1.Direction(), line2.Direction());
            Vector3D numerator = Vector3DUtils.CrossProduct(line2.PointOnLine() - line1.PointOnLine(), line2.Direction());

            // Parallel or collinear entities never intersect here, even when they overlap.
            if (Vector3DUtils.IsZeroLength(denominator))
            {
                return false;
            }
            else if (Vector3DUtils.IsZeroLength(numerator))
            {
                // A zero numerator means line1's base point lies on line2's line, so it is
                // the crossing when it lies within both entities' bounds.
                point = line1.PointOnLine();
                return IsOn(line1, point) && IsOn(line2, point);
            }
            else if (Vector3DUtils.IsParallelTo(denominator, numerator))
            {
                // The magnitude ratio gives line1's parameter. Opposite unit vectors, whose sum is
                // zero, mark a negative parameter.
                float parameter = numerator.Length / denominator.Length;
                Vector3DUtils.Normalize(ref denominator);
                Vector3DUtils.Normalize(ref numerator);
                if (Vector3DUtils.IsZeroLength(denominator + numerator))
                {
                    parameter = -parameter;
                }
                point = line1.PointOnLine() + (parameter * line1.Direction());
                // The computed point must lie within both entities' bounds.
                if (IsOn(line1, point) && IsOn(line2, point))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Calculates the intersection of two linear entities after projecting both onto a plane defined by its normal.
        /// The result is the LineSeg of the projection of both intesecting linear entities
        /// If no intersection is possible, function will return <see langword="null"/>.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to be projected and intersected.</param>
        /// <param name="normalToProjectedPlane">Vector that is normal to plane of projection.</param>
        /// <returns>Returns the projected intersection as a LineSeg3D if any exists; otherwise, returns null.</returns>
        public static LineSeg3D ProjectedIntersectWith(LinearEntity3D line1, LinearEntity3D line2, Vector3D normalToProjectedPlane)
        {
            // Both entities are projected onto a plane through line1's base point; the returned
            // segment joins the two original points above the projected crossing.
            if (line1 == null || line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }
            if (Vector3DUtils.IsZeroLength(normalToProjectedPlane))
            {
                throw new ArgumentException(Resource.UndefinedPlaneZeroLength, "normalToProjectedPlane");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }

            Plane projectedPlane = new Plane();
            PlaneUtils.Set(projectedPlane, line1.PointOnLine(), normalToProjectedPlane);
            // line1's base point is already on the plane, so only its second point is projected.
            Line3D project1 = new Line3D(line1.PointOnLine(), PlaneUtils.ClosestPointTo(projectedPlane, line1.PointOnLine() + line1.Direction()));
            Line3D project2 = new Line3D(PlaneUtils.ClosestPointTo(projectedPlane, line2.PointOnLine()), PlaneUtils.ClosestPointTo(projectedPlane, line2.PointOnLine() + line2.Direction()));
            // An entity parallel to the plane normal projects to a single point and gives null.
            if (Vector3DUtils.IsZeroLength(((LinearEntity3D)project1).Direction()))
                return null;
            if (Vector3DUtils.IsZeroLength(((LinearEntity3D)project2).Direction()))
                return null;
            Point3D intPoint;
            // The unbounded lines are rebuilt from the projected points, so segment bounds do not
            // limit this crossing.
            if (IntersectWith(project1, project2, out intPoint))
            {
                // A line through the crossing along the normal meets each original entity at the
                // point that projects onto the crossing.
                Line3D intLine = new Line3D(intPoint, normalToProjectedPlane);
                Point3D projectIntersection1;
                Point3D projectIntersection2;
                if (IntersectWith(line1, intLine, out projectIntersection1) &&
                    IntersectWith(line2, intLine, out projectIntersection2))
                {
                    return new LineSeg3D(projectIntersection1, projectIntersection2);
                }
            }

            return null;
        }
        /// <summary>
        /// <para>Calculates the parameter of the vector representing this line, that scales this line's direction vector to the point closest to the given point.</para>
        /// </summary>
        /// <param name="line">Line.</param>
        /// <param name="point">Point</param>
        /// <returns>Returns the scaling parameter, where 1.0 is the Direction Vector's length.</returns>
        public static float ParameterOf(LinearEntity3D line, Point3D point)
        {
            if (Vector3DUtils.IsZeroLength(line.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }

            // Returns the projection length divided by the direction length, so 1 is one full
            // direction length.
            Vector3D v = point - line.PointOnLine();
            Vector3D normVector = Vector3DUtils.Normal(line.Direction());
            return Vector3DUtils.DotProduct(v, normVector) / line.Direction().Length;
        }
        /// <summary>
        /// Determines if this linear line is perpendicular to another linear line.
        /// </summary>
        /// <param name="line1">This linear line.</param>
        /// <param name="line2">Other line you wish to compare for perpendicularity to this line.</param>
        /// <returns>If this line is perpendicular to the other line, the function return <b>true</b>; otherwise, 
        /// <b>false</b>.
        /// </returns>
        public static bool IsPerpendicularTo(LinearEntity3D line1, LinearEntity3D line2)
        {
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            return Vector3DUtils.IsPerpendicularTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Determines if this given line is parallel to another linear entity.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Other line you wish to compare for parallelism.</param>
        /// <returns>If this line is parallel to the other line, the function return <b>true</b>; otherwise, 
        /// <b>false</b>.
        /// </returns>
        public static bool IsParallelTo(LinearEntity3D line1, LinearEntity3D line2)
        {
            if (line1 == null || line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            return Vector3DUtils.IsParallelTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Returns the unsigned distance between this line and a point. Should always be positive.
        /// </summary>
        /// <param name="line">This line.</param>
        /// <param name="point">Point to measure distance</param>
        /// <returns>Distance between this line and a point.</returns>
        /// <exception cref="System.ArgumentNullException">If <paramref name ="line"/> is <see langword="null"/>.</exception>
        public static float DistanceTo(LinearEntity3D line, Point3D point)
        {
            // Throws ArgumentNullException for a null line; a zero-length direction throws
            // InvalidOperationException.
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            if (Vector3DUtils.IsZeroLength(line.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }

            return Point3DUtils.DistanceTo(point, ClosestPointTo(line, point));
        }

        /// <summary>
        /// Returns the point on this linear entity that is closest to the given point.
        /// </summary>
        /// <param name="line">This line.</param>
        /// <param name="point">Point to determine the closest position on the linear entity.</param>
        /// <returns>Point on this linear entity that is closest to the given point.</returns>
        public static Point3D ClosestPointTo(LinearEntity3D line, Point3D point)
        {
            if (Vector3DUtils.IsZeroLength(line.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }

            Vector3D v = point - line.PointOnLine();
            Vector3D normVector = Vector3DUtils.Normal(line.Direction());
            // Signed projection of the point onto the unit direction, measured from the base
            // point.
            float distance = Vector3DUtils.DotProduct(v, normVector);

            if (line.IsSegment() && (distance < 0))
            {
                return line.PointOnLine();
            }
            if (line.IsSegment())
            {
                // Segments clamp to start plus direction when the projection passes their length.
                if (distance > line.Direction().Length)
                {
                    return line.PointOnLine() + line.Direction();
                }
            }

            return line.PointOnLine() + (distance * normVector);
        }

        /// <summary>
        /// Determines if the given line is colinear (collinear) with this one.
        /// </summary>
        /// <param name="line1">This line.</param>
        /// <param name="line2">Line to compare</param>
        /// <returns>If the given line is colinear (collinear) with this, returns <see langword="true"/>; otherwise, returns <see langword="false"/>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name ="line2"/> is <see langword="null"/>.</exception>
        public static bool IsColinearWith(LinearEntity3D line1, LinearEntity3D line2)
        {
            if (line2 == null)
            {
                throw new ArgumentNullException("line");
            }
            if (Vector3DUtils.IsZeroLength(line1.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineZeroLength);
            }
            if (Vector3DUtils.IsZeroLength(line2.Direction()))
            {
                throw new ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
            }

            // The other entity's base point must lie on this entity's unbounded line, and the
            // directions must be parallel.
            return IsOn(line1.InfiniteLine(), line2.PointOnLine()) && Vector3DUtils.IsParallelTo(line1.Direction(), line2.Direction());
        }

        /// <summary>
        /// Determines if a given point is on the linear entity.
        /// </summary>
        /// <param name="line">This line.</param>
        /// <param name="point">Point to check for the relationship with the linear entity.</param>
        /// <returns>If the distance from the point to the linear entity is near zero, returns <see langword="true"/>, otherwise, returns <see langword="false"/>.
        /// </returns>
        public static bool IsOn(LinearEntity3D line, Point3D point)
        {
            if (Vector3DUtils.IsZeroLength(line.Direction()))
            {
                throw new InvalidOperationException(Resource.UndefinedLineVectorZeroLength);
            }
            // Uses the distance to the clamped closest point, so for a segment a point beyond its
            // ends is not on it.
            return Tolerance.IsNearZero(DistanceTo(line, point));
        }
    }
}
