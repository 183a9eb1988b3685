using System;

namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// A right angle in radians, under the names the job conversion (part 287) reads.
    /// </summary>
    public static class MathConsts
    {
        public const float HalfPi = (float)(Math.PI / 2);
    }

    public static class FloatConstants
    {
        public const float PiOver2 = MathConsts.HalfPi;
    }

    public static class FloatExtensions
    {
        /// <summary>
        /// Whether a length is within the distance tolerance of zero.
        /// </summary>
        public static bool IsNearZero(this float distance)
        {
            return Tolerance.IsNearZero(distance);
        }
    }
}
