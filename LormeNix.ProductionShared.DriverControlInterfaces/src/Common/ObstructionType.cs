// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum ObstructionType
    {
        Irregular,
        // The BTL writer (part 174) reads these.
        Slot,
        Drill,
        JAndDHead,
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
