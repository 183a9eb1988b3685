// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.DriverControlInterfaces
{
    /// <summary>Comparisons of record values within a tolerance.</summary>
    public static partial class Utilities
    {
        public static bool IsZero(double value, double tolerance)
        {
            return Math.Abs(value) <= tolerance;
        }

        public static bool IsNotEqual(double value1, double value2, double tolerance)
        {
            return !IsZero(value1 - value2, tolerance);
        }
    }
}
