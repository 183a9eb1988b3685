using System;

namespace LormeNix.Utilities.Renderer
{
    /// <summary>
    /// Float comparisons within a tolerance: values closer than the tolerance count as equal, so
    /// neither is greater or less than the other.
    /// </summary>
    internal static class TolUtil
    {
        public static bool Equals(float a, float b, float tolerance)
        {
            return Math.Abs(a - b) <= tolerance;
        }

        public static bool GreaterThan(float a, float b, float tolerance)
        {
            return a > b + tolerance;
        }

        public static bool LessThan(float a, float b, float tolerance)
        {
            return a < b - tolerance;
        }
    }
}
