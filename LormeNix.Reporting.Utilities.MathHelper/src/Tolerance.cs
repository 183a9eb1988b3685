// The reporting math helpers (LormeNix.Reporting.Utilities.MathHelper), a missing assembly of the
// suite, written from the report engine's callers.
using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{
    /// <summary>
    /// Comparisons of doubles within a tolerance.
    /// </summary>
    public static class Tolerance
    {
        public static bool IsNearEqual(double value1, double value2, double tolerance)
        {
            return Math.Abs(value1 - value2) <= tolerance;
        }

        public static bool IsNearZero(double value, double tolerance)
        {
            return Math.Abs(value) <= tolerance;
        }

        /// <summary>
        /// True when value1 exceeds value2 by more than the tolerance.
        /// </summary>
        public static bool IsGreaterThan(double value1, double value2, double tolerance)
        {
            return value1 > value2 && !IsNearEqual(value1, value2, tolerance);
        }

        public static bool IsGreaterThanOrNearEqual(double value1, double value2, double tolerance)
        {
            return value1 > value2 || IsNearEqual(value1, value2, tolerance);
        }

        public static bool IsLessThanOrNearEqual(double value1, double value2, double tolerance)
        {
            return value1 < value2 || IsNearEqual(value1, value2, tolerance);
        }

        /// <summary>The tolerance of comparisons that name none.</summary>
        public const double DefaultTolerance = 1.0e-6;

        public static bool IsNearEqual(double value1, double value2) => IsNearEqual(value1, value2, DefaultTolerance);

        public static bool IsNearZero(double value) => IsNearZero(value, DefaultTolerance);

        public static bool IsLessThan(double value1, double value2, double tolerance)
        {
            return value1 < value2 - tolerance;
        }

        public static bool IsNegative(double value, double tolerance = 0.0)
        {
            return value < -tolerance;
        }

        /// <summary>True when the value lies between the bounds (in either order), within the tolerance.</summary>
        public static bool IsValueInRange(double value, double bound1, double bound2, double tolerance)
        {
            return value >= Math.Min(bound1, bound2) - tolerance && value <= Math.Max(bound1, bound2) + tolerance;
        }
    }
}

namespace LormeNix.Reporting.MathHelper
{
    /// <summary>
    /// The namespace that the collation modifiers import; they call none of its types.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}
