// Added to the production geometry (part 038) for the BTL writer (part 174), which calls these.
namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>The comparisons of single-precision values, as of double ones.</summary>
    public static partial class NumericComparisonHelper
    {
        public static bool IsEqual(this float value1, float value2, float tolerance)
        {
            return IsEqual((double)value1, value2, tolerance);
        }

        public static bool IsGreaterThan(this float value1, float value2, float tolerance)
        {
            return IsGreaterThan((double)value1, value2, tolerance);
        }

        public static bool IsLessThan(this float value1, float value2, float tolerance)
        {
            return IsLessThan((double)value1, value2, tolerance);
        }
    }
}
