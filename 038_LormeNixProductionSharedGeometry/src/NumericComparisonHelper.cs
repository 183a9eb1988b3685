using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>
    /// Comparisons of values within a tolerance: two values closer than the tolerance are equal.
    /// Without a tolerance the comparison is exact up to rounding.
    /// </summary>
    public static partial class NumericComparisonHelper
    {
        private const double DefaultTolerance = 1e-9;

        public static bool IsEqual(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return Math.Abs(value1 - value2) <= tolerance;
        }

        public static bool IsNotEqual(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return !IsEqual(value1, value2, tolerance);
        }

        public static bool IsZero(this double value, double tolerance = DefaultTolerance)
        {
            return IsEqual(value, 0.0, tolerance);
        }

        public static bool IsNotZero(this double value, double tolerance = DefaultTolerance)
        {
            return !IsZero(value, tolerance);
        }

        public static bool IsGreaterThan(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 - value2 > tolerance;
        }

        public static bool IsGreaterThanOrEqual(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value1 - value2 >= -tolerance;
        }

        public static bool IsLessThan(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value2 - value1 > tolerance;
        }

        public static bool IsLessThanOrEqual(this double value1, double value2, double tolerance = DefaultTolerance)
        {
            return value2 - value1 >= -tolerance;
        }

        /// <summary>Whether the value lies strictly between the bounds, by more than the tolerance.</summary>
        public static bool IsBetween(this double value, double lowerBound, double upperBound, double tolerance = DefaultTolerance)
        {
            return IsGreaterThan(value, lowerBound, tolerance) && IsLessThan(value, upperBound, tolerance);
        }

        /// <summary>Whether the value lies between the bounds or on one of them.</summary>
        public static bool IsBetweenOrEqual(this double value, double lowerBound, double upperBound, double tolerance = DefaultTolerance)
        {
            return IsGreaterThanOrEqual(value, lowerBound, tolerance) && IsLessThanOrEqual(value, upperBound, tolerance);
        }
    }
}
