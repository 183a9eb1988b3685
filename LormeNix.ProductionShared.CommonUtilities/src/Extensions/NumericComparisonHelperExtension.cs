// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.ProductionShared.CommonUtilities.Extensions
{
    /// <summary>The tolerant comparisons of NumericComparisonHelper for single-precision values.</summary>
    public static partial class NumericComparisonHelperExtension
    {
        public static bool IsNotEqual(this float value1, double value2, double tolerance)
        {
            return NumericComparisonHelper.IsNotEqual(value1, value2, tolerance);
        }
    }
}
