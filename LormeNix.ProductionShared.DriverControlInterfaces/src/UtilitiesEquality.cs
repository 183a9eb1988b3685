// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    public static partial class Utilities
    {
        public static bool IsEqual(double value1, double value2, double tolerance)
        {
            return IsZero(value1 - value2, tolerance);
        }
    }
}
