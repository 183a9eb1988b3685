// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    public enum OutputMemberType
    {
        BottomPlate,
        BottomPlatePacker,
        Ceiling,
        CriticalStud,
        FillerBottomNailer,
        FillerCripple,
        Floor,
        Header,
        HeaderBottomNailer,
        HeaderCap,
        HeaderCripple,
        HeaderTopNailer,
        Jack,
        KingStud,
        MultiPly,
        NoncontinuousBlocking,
        PackingStud,
        SheetInfo,
        Sill,
        SillCripple,
        SillNailer,
        SillPlate,
        Stud,
        TopChord,
        TopPlate,
        VeryBottomPlate,
        VeryTopPlate,
        WindowSill,
    }
}
