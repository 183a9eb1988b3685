// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Constants
{
    /// <summary>
    /// The records of part 288 import this namespace and call none of its members; this class
    /// only lets the namespace exist.
    /// </summary>
    public static class DriverConstants
    {
    }
}
