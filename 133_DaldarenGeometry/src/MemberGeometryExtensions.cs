// Geometry that part 080's members call in forms the classes here do not have; written from those
// callers.
namespace Daldaren.Geometry
{
    public static class MemberGeometryExtensions
    {
        /// <summary>
        /// Where the line crosses the segment (its ends included); false, with the point left as it
        /// was, when it does not.
        /// </summary>
        public static bool Intersect(this LineEq line, LineSeg segment, ref FPoint point)
        {
            if (!segment.Intersect(line, out FPoint crossing))
                return false;
            point = crossing;
            return true;
        }
    }
}
