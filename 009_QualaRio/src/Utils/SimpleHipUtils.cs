/*
 * Trigonometry for a hip member between two sloped planes, with all slopes and angles in radians.
 * The hip's plan angle and slope come from the two plane slopes, spans convert to and from front
 * and back plan components, and plane slopes are recovered from a hip slope.
 */
using System;

namespace QualaRio.Utils
{
    public class SimpleHipUtils
    {
        public static double getHipAngle(float frontSlope, float backSlope)
        {
            // Exact comparison with zero: a flat plane on either side gives a fixed angle here and
            // a zero slope in getMemberSlope.
            if (frontSlope == 0.0 || backSlope == 0.0)
                return 0.7853981633974483;
            else
                return Math.Atan2(Math.Tan((double)backSlope), Math.Tan((double)frontSlope));
        }

        public static double getMemberSlope(float frontSlope, float backSlope)
        {
            // The tangent of the result is tb·tf/√(tb²+tf²). With both slopes at tangent 1, this
            // is 1/√2 ≈ 0.707, which gives about 0.615 rad.
            if (frontSlope == 0.0 || backSlope == 0.0)
                return 0.0;
            else
                return Math.Atan(Math.Tan((double)backSlope) * Math.Tan((double)frontSlope) / Math.Sqrt(Math.Pow(Math.Tan((double)backSlope), 2.0) + Math.Pow(Math.Tan((double)frontSlope), 2.0)));
        }

        public static double getSpanFromBackDimension(double backDimension, double hipAngle)
        {
            return backDimension / Math.Sin(hipAngle);
        }

        public static double getSpanFromFrontDimension(double frontDimension, double hipAngle)
        {
            return frontDimension / Math.Cos(hipAngle);
        }

        /// <summary>
        /// Front and back satisfy front² + back² = span². With span 10 and an angle of sine 0.6 and
        /// cosine 0.8, back is 6 and front is 8, and the getSpanFrom methods invert these.
        /// </summary>
        public static double getBackDimension(double spanDimension, double hipAngle)
        {
            return spanDimension * Math.Sin(hipAngle);
        }

        public static double getFrontDimension(double spanDimension, double hipAngle)
        {
            return spanDimension * Math.Cos(hipAngle);
        }

        public static double getFrontSlope(float hipslope, double hipAngle)
        {
            if (hipslope == 0.0f)
                return 0.0;
            else
                return Math.Atan2(Math.Tan((double)hipslope), Math.Sin(hipAngle));
        }

        public static double getBackSlope(float hipslope, double hipAngle)
        {
            if (hipslope == 0.0f)
                return 0.0;
            else
                return Math.Atan2(Math.Tan((double)hipslope), Math.Cos(hipAngle));
        }
    }
}
