// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum ObstructionFunction
    {
        General,
        // The BTL writer (part 174) reads these.
        PowerOutlet,
        LiftingAid,
        LiftingPoint,
        Obstruction,
        ObstructionSafeWorkingLoad,
        RoundOff,
        Routing,

        // Named by the CDT writer (part 176).
        Electrical,
        Masking,
    }
}
