using System;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Static utility methods for Line2D.
    /// </summary>
    public static class Line2DUtils
    {
        /// <summary>
        /// Positive X-Axis
        /// </summary>
        public static readonly Line2D XAxis = new Line2D(Point2DUtils.Origin, Vector2DUtils.XAxis);

        /// <summary>
        /// Positive Y-Axis
        /// </summary>
        public static readonly Line2D YAxis = new Line2D(Point2DUtils.Origin, Vector2DUtils.YAxis);

        /// <summary>
        /// Converts a Line3D into a Line2D
        /// </summary>
        /// <param name="line2D"></param>
        /// <param name="line3D"></param>
        public static void FromLine3D(Line2D line2D, Line3D line3D)
        {
            // Only the source is checked for null; a null target throws when it is assigned to.
            if (line3D == null)
            {
                throw new ArgumentNullException("line");
            }
            // Converts through the explicit Point2D and Vector2D casts from the 3D types.
            line2D.Point = (Point2D)line3D.Point;
            line2D.DirectionVector = (Vector2D)line3D.DirectionVector;
        }

        /// <summary>
        /// Converts a Line3D into a Line2D
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line2D FromLine3D(Line3D line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            // Relies on the explicit conversion from Line3D to Line2D.
            return (Line2D)line;
        }

        /// <summary>
        /// Converts a Line2D into a Line3D
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static Line3D ToLine3D(Line2D line)
        {
            return (Line3D)line;
        }

        /// <summary>
        /// Sets this line to the one formed by the given 2 points
        /// </summary>
        /// <param name="line"></param>
        /// <param name="pointOne"></param>
        /// <param name="pointTwo"></param>
        public static void Set(Line2D line, Point2D pointOne, Point2D pointTwo)
        {
            line.Point = pointOne;
            // The direction is the vector from the first point to the second, so equal points give
            // a zero-length direction, which the LinearEntity2DUtils methods reject.
            line.DirectionVector = pointTwo - pointOne;
        }

        /// <summary>
        /// Sets this line to the one defined by the given Point and Vector.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <param name="vector"></param>
        public static void Set(Line2D line, Point2D point, Vector2D vector)
        {
            line.Point = point;
            line.DirectionVector = vector;
        }

        /// <summary>
        /// Determines if given Lines have same points and direction vectors.
        /// </summary>
        /// <param name="lhs">First line to test</param>
        /// <param name="rhs">Second line to test.</param>
        /// <returns>If the two lines contain the same points and have the same direction vectors, it returns<see langword="true"/>.
        /// Otherwise, it returns <see langword="false"/>.
        /// </returns>
        public static bool AreSame(Line2D lhs, Line2D rhs)
        {
            // Compares point and direction separately, so two descriptions of the same infinite
            // line, such as a different base point or a reversed direction, are not the same.
            return Point2DUtils.AreEqual(lhs.Point, rhs.Point) &&
                   Vector2DUtils.AreEqual(lhs.DirectionVector, rhs.DirectionVector);
        }
    }
}
