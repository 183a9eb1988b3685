// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.DriverKeys
{
    /// <summary>
    /// Part 175 imports this namespace and calls none of its members; this class only lets the
    /// namespace exist.
    /// </summary>
    public static class DriverKeys
    {
    }
}
