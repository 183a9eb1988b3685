// The ids of a truss's option replace state, which no part declares: written from the roof truss
// (this part), which saves and restores its state under them.
namespace Daldaren.Entity
{
    /// <summary>
    /// The entries of a truss's saved state, in the order the truss adds them.
    /// </summary>
    public enum TrussOptionReplaceIndex
    {
        TCPoints,
        BCPoints,
        TopChordLeft,
        TopChordRight,
        BottomChordLeft,
        BottomChordRight,
        TCPlanes,
        BCPlanes,
        AltTCPlanes,
        AltBCPlanes,
        LineA,
        LineB,
        LineC,
        HeelBottomRight,
        HeelBottomLeft,
        HeelTopRight,
        HeelTopLeft,
        RightHeelType,
        LeftHeelType,
        RightStrutType,
        LeftStrutType,
        RoofTrussType,
        LastLevelHeight,
        BlockingSetting,
        RafterSplice,
        NumberOfBearings,
        BearingPositions,
        BearingWidths,
        TrussProperties,
        AssociatedPiggyBack,
        AtticProfileData,
        LabelText,
        NumberOfSupportedTrusses
    }
}
