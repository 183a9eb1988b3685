using System;

namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Angles are specified in radians.
    /// </summary>
    public class Angles
    {
        /// <summary>
        /// Checks to see if the supplied angle describes a horizontal angle within a tolerance.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static bool IsAngleHorizontal(float angle)
        {
            return IsAngleHorizontal(angle, Tolerance.SmallAngle);
        }

        /// <summary>
        /// Checks to see if the supplied angle describes a horizontal angle within a specified tolerance.
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsAngleHorizontal(float angle, float tolerance)
        {
            // Uses the sine, so angles near 0 and near pi both count as horizontal.
            return Tolerance.IsNearZero((float)Math.Sin(angle), tolerance);
        }

        /// <summary>
        /// Checks to see if the supplied angle describes a vertical angle within a tolerance.
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static bool IsAngleVertical(float angle)
        {
            return IsAngleVertical(angle, Tolerance.SmallAngle);
        }


        /// <summary>
        /// Checks to see if the supplied angle describes a vertical angle within a specified tolerance.
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsAngleVertical(float angle, float tolerance)
        {
            // Uses the cosine, so angles near plus and minus half pi both count as vertical.
            return Tolerance.IsNearZero((float)Math.Cos(angle), tolerance);
        }

        /// <summary>
        /// Compares the two angles within a tolerance to see if they are the same.
        /// </summary>
        /// <param name="firstAngle"></param>
        /// <param name="secondAngle"></param>
        /// <returns></returns>
        public static bool AreAnglesTheSame(float firstAngle, float secondAngle)
        {
            return AreAnglesTheSame(firstAngle, secondAngle, Tolerance.SmallAngle);
        }

        /// <summary>
        /// Compares the two angles within a specified tolerance to see if they are the same.
        /// </summary>
        /// <param name="firstAngle"></param>
        /// <param name="secondAngle"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool AreAnglesTheSame(float firstAngle, float secondAngle, float tolerance)
        {
            // Takes a plain difference with no wrap-around, so 0 and two pi count as different
            // angles.
            return Math.Abs(firstAngle - secondAngle) < tolerance;
        }
    }
}
