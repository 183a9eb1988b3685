// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    /// <summary>
    /// The values of a sheet zone's SheetOpenings that the writers name: the sheet routs all its
    /// openings (0), or only those each opening asks for (2).
    /// </summary>
    public static class SheetingOpeningsOption
    {
        public const int All = 0;
        public const int Individual = 2;
    }
}
