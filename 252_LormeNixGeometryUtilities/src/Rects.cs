
/*
 * Tests points and rectangles for containment and compares two rectangles within a tolerance.
 */
namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Helper methods for rectangles.
    /// </summary>
    public static class Rects
    {
        public static bool IsPointInRectangle(Point2D point, Rect2D rectangle)
        {
            return IsPointIn(point, rectangle);
        }
        /// <summary>
        /// The comparisons are strict, so a point exactly on an edge counts as outside. Y increases
        /// upward here, from bottom to top.
        /// </summary>
        public static bool IsPointIn(Point2D point, Rect2D rectangle)
        {
            return point.X > rectangle.left && point.X < rectangle.right
                   && point.Y > rectangle.bottom && point.Y < rectangle.top;
        }

        /// <summary>
        /// Tests whether rectangle1 lies within rectangle2, edges included. Unlike Rect2D, these
        /// rectangles have Top at or below Bottom.
        /// </summary>
        public static bool IsInside(System.Drawing.Rectangle rectangle1, System.Drawing.Rectangle rectangle2)
        {
            bool isInside = false;

            isInside = rectangle2.Left <= rectangle1.Left && rectangle1.Right <= rectangle2.Right &&
                   rectangle2.Top <= rectangle1.Top && rectangle1.Bottom <= rectangle2.Bottom;
            return isInside;
        }
        public static bool AreSame(Rect2D rect1, Rect2D rect2)
        {
            // Assume same until proven otherwise
            bool areSame = true;
            // The same reference, including two nulls, counts as equal. A single null counts as
            // different. Otherwise all four sides must match within ExtraLargeDistance.
            if (!ReferenceEquals(rect1, rect2))
            {
                if (rect1 == null || rect2 == null ||
                    !Tolerance.IsNearEqual(rect1.left, rect2.left, Tolerance.ExtraLargeDistance) ||
                    !Tolerance.IsNearEqual(rect1.right, rect2.right, Tolerance.ExtraLargeDistance) ||
                    !Tolerance.IsNearEqual(rect1.top, rect2.top, Tolerance.ExtraLargeDistance) ||
                    !Tolerance.IsNearEqual(rect1.bottom, rect2.bottom, Tolerance.ExtraLargeDistance))
                {
                    areSame = false;
                }
            }
            return areSame;
        }
    }
}
