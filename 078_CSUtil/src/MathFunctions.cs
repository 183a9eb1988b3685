using System;

namespace CSUtil
{
    /// <summary>
    /// Mathmatical functions.
    /// </summary>
	public class MathFunctions
	{
        /// <summary>
        /// Determines whether two floats are approximately equal.
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">The b.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>
        ///   <c>true</c> if [is approximately equals] [the specified a]; otherwise, <c>false</c>.
        /// </returns>
        public static bool ApproxEquals(float a, float b, float tolerance)
        {
            // The bound is inclusive: with a tolerance of 0.5, 1.0 and 1.5 compare equal. A zero
            // tolerance means exact equality.
            return Math.Abs(a - b) <= tolerance;
        }

        /// <summary>
        /// Determines whether two doubles are approximately equal.
        /// </summary>
        /// <param name="a">A.</param>
        /// <param name="b">The b.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <returns>
        ///   <c>true</c> if [is approximately equals] [the specified a]; otherwise, <c>false</c>.
        /// </returns>
        public static bool ApproxEquals(double a, double b, double tolerance)
        {
            // If either value is NaN the difference is NaN and the comparison is false, so NaN
            // never equals anything, itself included.
            return Math.Abs(a - b) <= tolerance;
        }
    }
}
