namespace Daldaren.Shared
{
    /// <summary>
    /// The length tolerance's comparison as part 318 calls it on a value.
    /// </summary>
    public static class UnitsToleranceExtensions
    {
        public static bool EqualWithinTolerance(this float value, float other)
        {
            return Units.EqualWithinTolerance(value, other);
        }

        public static bool EqualWithinTolerance(this float value, float other, Units.Type unitType)
        {
            return Units.EqualWithinTolerance(value, other, unitType);
        }
    }
}
