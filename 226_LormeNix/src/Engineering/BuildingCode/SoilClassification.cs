using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Letters map to 0–5, with A as 0. In SiteClassCategory A_HardRock is 1, so don't convert
    /// between the two by number.
    /// </summary>
    public enum SoilClassification
    {
        [LocDisplayName(BuildingCodeStrings.SoilClassA)]
        A = 0,
        [LocDisplayName(BuildingCodeStrings.SoilClassB)]
        B = 1,
        [LocDisplayName(BuildingCodeStrings.SoilClassC)]
        C = 2,
        [LocDisplayName(BuildingCodeStrings.SoilClassD)]
        D = 3,
        [LocDisplayName(BuildingCodeStrings.SoilClassE)]
        E = 4,
        [LocDisplayName(BuildingCodeStrings.SoilClassF)]
        F = 5,
    }
}
