// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum ObstructionShape
    {
        Circle,
        // The BTL writer (part 174) reads these.
        Round,
        Ellipse,
        RoundedRectangle,
        Obround,
        Rectangle,
        RoundObstruction,
        Square,

        // Named by the CDT writer (part 176).
        Slot,
    }
}
