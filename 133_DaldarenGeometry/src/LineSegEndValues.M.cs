using System;

namespace Daldaren.Geometry
{
    /// <summary>The least and greatest of a value taken at a segment's two ends (part 204's walls
    /// read the extent of a line along an axis so).</summary>
    public static class LineSegEndValues
    {
        public static float Min(this LineSeg segment, Func<FPoint, float> selector)
        {
            return Math.Min(selector(segment.StartPoint), selector(segment.EndPoint));
        }

        public static float Max(this LineSeg segment, Func<FPoint, float> selector)
        {
            return Math.Max(selector(segment.StartPoint), selector(segment.EndPoint));
        }
    }
}
