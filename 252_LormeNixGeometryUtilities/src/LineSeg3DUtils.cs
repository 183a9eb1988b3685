
namespace LormeNix.Geometry.Utilities
{
    public static class LineSeg3DUtils
    {
        /// <summary>
        /// Returns the midpoint of the line
        /// </summary>
        public static Point3D Midpoint(LineSeg3D line)
        {
            // Start plus half the direction vector; for (0,0,0) to (4,2,0) this gives (2,1,0).
            return line.Start + .5f * line.Direction();
        }

        /// <summary>
        /// Sets the given points for a segment
        /// </summary>
        /// <param name="line"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public static void Set(LineSeg3D line, Point3D start, Point3D end)
        {
            // The given points are stored as passed, so a caller that later changes them may
            // change the segment.
            line.Start = start;
            line.End = end;
        }

        /// <summary>
        /// Returns the x,y projection of this 3D line into a 2D LineSeg
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static LineSeg2D ToLineSeg2D(this LineSeg3D line)
        {
            return (LineSeg2D)line;
        }

        /// <summary>
        /// Sets the XY components of this segment given a 2D LineSeg
        /// </summary>
        /// <param name="line3D"></param>
        /// <param name="line2D"></param>
        public static void FromLineSeg2D(LineSeg3D line3D, LineSeg2D line2D)
        {
            if (line2D == null)
                throw new System.ArgumentNullException("line");

            Set(line3D, new Point3D(line2D.Start.X, line2D.Start.Y, line3D.Start.Z), new Point3D(line2D.End.X, line2D.End.Y, line3D.End.Z));
        }

        /// <summary>
        /// Returns the point on the line defined by the start point of the segment and the end point of the segment at the parameter t.
        /// </summary>
        /// <param name="lineSeg"></param>
        /// <param name="t">Value between 0 and 1</param>
        /// <returns></returns>
        public static Point3D GetPointOnLine(LineSeg3D lineSeg, float t)
        {
            // t is not clamped: values outside 0..1 give points on the line beyond the segment's
            // ends.
            float x = lineSeg.Start.X + t * (lineSeg.End.X - lineSeg.Start.X);
            float y = lineSeg.Start.Y + t * (lineSeg.End.Y - lineSeg.Start.Y);
            float z = lineSeg.Start.Z + t * (lineSeg.End.Z - lineSeg.Start.Z);

            Point3D ptOnLine = new Point3D(x, y, z);
            return ptOnLine;
        }

        /// <summary>
        /// Treats a segment and its reverse as equal, unlike AreSame, which requires matching
        /// direction.
        /// </summary>
        public static bool IsEqual(LineSeg3D lineSeg1, LineSeg3D lineSeg2)
        {
            bool equal = false;

            // Only lineSeg2 is checked for null.
            if (lineSeg2 == null)
                return false;

            Point3D startPoint2 = lineSeg2.Start;
            Point3D endPoint2 = lineSeg2.End;

            Point3D startPoint1 = lineSeg1.Start;
            Point3D endPoint1 = lineSeg1.End;

            if (Point3DUtils.AreEqual(startPoint2, startPoint1) && Point3DUtils.AreEqual(endPoint2, endPoint1))
            {
                equal = true;
            }
            else if (Point3DUtils.AreEqual(startPoint2, endPoint1) && Point3DUtils.AreEqual(endPoint2, startPoint1))
            {
                equal = true;
            }

            return equal;
        }

        /// <summary>
        /// Returns whether this LineSeg3D intersects another 3D line in 3D space.
        /// </summary>        
        public static bool IntersectWith(LineSeg3D line1, LineSeg3D line2, out Point3D point)
        {
            if (line2 == null)
                throw new System.ArgumentNullException("line");

            // When line2 is not a segment the general linear-entity intersection is used instead.
            if (!line2.IsSegment())
                return LinearEntity3DUtils.IntersectWith(line1, line2, out point);

            if (Vector3DUtils.IsZeroLength(line1.Direction()))
                throw new System.InvalidOperationException(Resource.UndefinedLineZeroLength);

            if (Vector3DUtils.IsZeroLength(line2.Direction()))
                throw new System.ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");

            // point holds the origin whenever false is returned from here on.
            point = Point3DUtils.Origin;

            Vector3D cross = Vector3DUtils.CrossProduct(line1.Direction(), line2.Direction());
            // Vector between the two reference points; if they coincide, a second point on line1
            // is tried so the cross product below is not zero by accident.
            Point3D basePoint = line1.PointOnLine();
            Vector3D dist = (line2.PointOnLine() - basePoint);
            if (Vector3DUtils.IsZeroLength(dist))
            {
                basePoint = Point3DUtils.Add(line1.PointOnLine(), line1.Direction());
                dist = line2.PointOnLine() - basePoint;
                if (Vector3DUtils.IsZeroLength(dist))
                {
                    throw new System.ArgumentException(Resource.UndefinedLineVectorZeroLength, "line");
                }
            }
            Vector3D cp2 = Vector3DUtils.CrossProduct(dist, line2.Direction());
            // A zero cross product means the lines are parallel or collinear, so overlapping
            // collinear segments report no intersection.
            if (Vector3DUtils.IsZeroLength(cross))
            {
                return false;
            }
            // The checks run after cp2 is built, since both cross products are needed for the
            // parallel test below.
            if (Vector3DUtils.IsZeroLength(cp2))
            {
                point = basePoint;
                if (IsOn(line1, point) && IsOn(line2, point))
                    return true;
                point = Point3DUtils.Origin;
                return false;
            }
            // The lines meet only when both cross products are parallel; otherwise they are skew.
            if (Vector3DUtils.IsParallelTo(cross, cp2))
            {
                // The ratio of the lengths gives the parameter along line1's direction; opposite
                // cross products, which sum to zero once normalized, flip its sign.
                float t = (float)(cp2.Length / cross.Length);
                Vector3DUtils.Normalize(ref cross);
                Vector3DUtils.Normalize(ref cp2);
                if (Vector3DUtils.IsZeroLength(cross + cp2))
                {
                    t = -t;
                }
                point = basePoint + t * line1.Direction();
                // The hit on the infinite lines must also lie on both segments within tolerance.
                if (IsOn(line1, point) && IsOn(line2, point))
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// On success the original segment is shortened in place to end at the point, and
        /// newSegment runs from the point to the old end.
        /// </summary>
        public static bool split(LineSeg3D segment, Point3D point, out LineSeg3D newSegment)
        {
            newSegment = null;
            // Points at either end are refused so neither piece has zero length.
            if (!IsPointOnSegment(segment, point) || Point3DUtils.AreEqual(point, segment.End) || Point3DUtils.AreEqual(point, segment.Start))
                return false;
            newSegment = new LineSeg3D(point, segment.End);
            segment.End = point;
            return true;
        }

        /// <summary>
        /// Returns true if the point is between the points making up the line segment. Returns false otherwise. Use this method before calling GetPointOnLine if you want to know if the point passed in is on the segment.
        /// </summary>        
        public static bool IsPointOnSegment(LineSeg3D segment, Point3D point)
        {
            // For points very close to the start or end return true
            if (Tolerance.IsNearZeroSquared(Point3DUtils.DistanceToSquared(point, segment.Start)) ||
                Tolerance.IsNearZeroSquared(Point3DUtils.DistanceToSquared(point, segment.End)))
            {
                return true;
            }

            Vector3D segmentVector = new Vector3D(segment.Start, segment.End);
            Vector3D pointVector = new Vector3D(segment.Start, point);

            // Get the squared-norm of segmentVector
            float segmentVectorNormSquared = segmentVector.LengthSquared;

            // A segment of near-zero length only matches points at its ends, which the test above
            // has already handled.
            if (Tolerance.IsNearZeroSquared(segmentVectorNormSquared))
                return false;

            // Projection parameter of the point onto the segment; 0 is Start and 1 is End.
            double parameter = Vector3DUtils.DotProduct(segmentVector, pointVector) / segmentVectorNormSquared;
            if (parameter < 0 || 1 < parameter)
            {
                return false;
            }

            // compute the point on line
            Point3D line = GetPointOnLine(segment, (float)parameter);

            // return the point determined by the normalized parameter
            return Tolerance.IsNearZeroSquared(Point3DUtils.DistanceToSquared(point, line));
        }

        /// <summary>
        /// Returns true if the point is between the points making up the line segment. Returns false otherwise. Use this method before calling GetPointOnLine if you want to know if the point passed in is on the segment.
        /// </summary>        
        public static bool IsOn(LineSeg3D segment, Point3D point)
        {
            return IsPointOnSegment(segment, point);
        }

        public static bool AreSame(LineSeg3D lhs, LineSeg3D rhs)
        {
            return (Point3DUtils.AreEqual(lhs.Start, rhs.Start) && Point3DUtils.AreEqual(lhs.End, rhs.End));
        }
    }
}
