// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData
{
    public enum OutputAssemblyType
    {
        AdditionalRout,
        BEARING_WALL_PANEL,
        Beampocket,
        BowTrussSingle,
        DesignLayerGird,
        Double,
        Exist,
        FleetTrussLockTie,
        Floor,
        FloorPanel,
        FramingLayer,
        GableCrippleAssembly,
        NestedRoofGirder,
        OutriggerAssembly,
        Plan,
        Profile,
        ScissorTeardropUnit,
        SheathingLayer,
        Skeleton,
        SolidHeader,
        SpecialAssembly,
        TRIMMEMBERASSEMBLY,
        WALLCOLUMNCOMPONENT,
        Weinmann,
    }
}
