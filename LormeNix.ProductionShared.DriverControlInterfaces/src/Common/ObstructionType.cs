// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum ObstructionType
    {
        Irregular,
        Rectangle,
        Round,
        Start,
        Top,

        // Named by the CDT writer (part 176).
        Holddown,
        Hole,
        ReducedWidth,
    }
}
