/*
 * Rectangle overlap test used for bounding-box rejection; every comparison is strict, so
 * rectangles touching only along an edge or corner do not overlap.
 */
using LormeNix.Geometry.Utilities;

namespace LormeNix.Geometry.Polygons
{
    public static class Rect2DExtensions
    {
        public static bool Overlaps(this Rect2D rectangle, Rect2D other)
        {
            return !(rectangle.left >= other.right ||
                     rectangle.right <= other.left ||
                     rectangle.top <= other.bottom ||
                     rectangle.bottom >= other.top);
        }
    }
}
