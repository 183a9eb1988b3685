using System;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Static utility methods for Line3D.
    /// </summary>
    public static class Line3DUtils
    {
        /// <summary>
        /// Positive X-Axis
        /// </summary>
        public static readonly Line3D XAxis = new Line3D(Point3DUtils.Origin, Vector3DUtils.XAxis);

        /// <summary>
        /// Positive Y-Axis
        /// </summary>
        public static readonly Line3D YAxis = new Line3D(Point3DUtils.Origin, Vector3DUtils.YAxis);

        /// <summary>
        /// Positive Z-Axis
        /// </summary>
        public static readonly Line3D ZAxis = new Line3D(Point3DUtils.Origin, Vector3DUtils.ZAxis);

        /// <summary>
        /// Converts a Line3D into a Line2D
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line2D ToLine2D(Line3D line)
        {
            return (Line2D)line;
        }

        /// <summary>
        /// Converts a Line2D into a Line3D
        /// </summary>
        /// <param name="line3D"></param>
        /// <param name="line2D"></param>
        public static void FromLine2D(Line3D line3D, Line2D line2D)
        {
            // Only the source is checked for null.
            if (line2D == null)
            {
                throw new ArgumentNullException("line");
            }
            // Converts through the explicit Point3D and Vector3D casts from the 2D types.
            line3D.Point = (Point3D)line2D.Point;
            line3D.DirectionVector = (Vector3D)line2D.DirectionVector;
        }

        /// <summary>
        /// Sets this line to the one formed by the given 2 points
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pointOne"></param>
        /// <param name="pointTwo"></param>
        public static void Set(Line3D line, Point3D pointOne, Point3D pointTwo)
        {
            line.Point = pointOne;
            // Equal points give a zero-length direction, which the LinearEntity3DUtils methods
            // reject.
            line.DirectionVector = pointTwo - pointOne;
        }

        /// <summary>
        /// Sets this line to the one defined by the given Point and Vector.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <param name="vector"></param>
        public static void Set(Line3D line, Point3D point, Vector3D vector)
        {
            line.Point = point;
            line.DirectionVector = vector;
        }

        /// <summary>
        /// Sets the given line3D to the line defined by the start point and direction of the given LineSeg3D.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="segment"></param>
        public static void Set(Line3D line, LineSeg3D segment)
        {
            line.Point = segment.Start;
            // Uses the segment's Start and its Direction() from the LinearEntity3D view, which
            // unbounds the segment into a line.
            line.DirectionVector = ((LinearEntity3D)segment).Direction();
        }

        /// <summary>
        /// Determines if given Lines have same points and direction vectors.
        /// </summary>
        /// <param name="lhs">First line to test</param>
        /// <param name="rhs">Second line to test.</param>
        /// <returns>If the two lines contain the same points and have the same direction vectors, it returns<see langword="true"/>.
        /// Otherwise, it returns <see langword="false"/>.
        /// </returns>
        public static bool AreSame(Line3D lhs, Line3D rhs)
        {
            // Compares point and direction separately, so the same infinite line given another way
            // is not the same.
            return Point3DUtils.AreEqual(lhs.Point, rhs.Point) &&
                   Vector3DUtils.AreEqual(lhs.DirectionVector, rhs.DirectionVector);
        }
    }
}
