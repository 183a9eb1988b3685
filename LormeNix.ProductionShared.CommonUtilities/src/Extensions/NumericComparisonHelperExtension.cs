// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers, which no
// part of the suite holds; written from the BTL writer's callers (part 174) with only the members they use.
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities.Extensions
{
    /// <summary>Comparisons of a value with zero within a tolerance.</summary>
    public static partial class NumericComparisonHelperExtension
    {
        public static bool IsGreaterThanZero(this double value, double tolerance)
        {
            return value.IsGreaterThan(0.0, tolerance);
        }

        public static bool IsGreaterThanOrEqualZero(this double value, double tolerance)
        {
            return value.IsGreaterThanOrEqual(0.0, tolerance);
        }

        public static bool IsLessThanZero(this double value, double tolerance)
        {
            return value.IsLessThan(0.0, tolerance);
        }

        public static bool IsLessThanOrEqualZero(this double value, double tolerance)
        {
            return value.IsLessThanOrEqual(0.0, tolerance);
        }
    }
}
