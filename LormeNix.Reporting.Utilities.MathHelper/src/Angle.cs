using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>Angle constants and conversions.</summary>
    public static class Angle
    {
        public const double PI = Math.PI;
        public const double HALF_PI = Math.PI / 2.0;
        public const double THREE_HALF_PI = 3.0 * Math.PI / 2.0;
        public const double TWOPI = 2.0 * Math.PI;

        public static double RadiansToDegrees(double radians) => radians * 180.0 / Math.PI;

        public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180.0;

        public static double DegreeToRadian(double degrees) => DegreesToRadians(degrees);

        /// <summary>The angle brought into the range 0 (inclusive) to 360 (exclusive) degrees.</summary>
        public static double NormaliseToFullRangeDegrees(double degrees)
        {
            double result = degrees % 360.0;
            return result < 0.0 ? result + 360.0 : result;
        }
    }
}
