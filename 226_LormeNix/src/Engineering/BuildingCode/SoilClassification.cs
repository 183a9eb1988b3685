/*
 * Soil classes A to F, numbered 0 to 5 in letter order, each tagged with a display-name key from
 * BuildingCodeStrings; A is the default.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Each letter's number is its place in the alphabet minus one, so D is 3 and F is 5.
    /// </summary>
    public enum SoilClassification
    {
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_A)]
        A = 0,
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_B)]
        B = 1,
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_C)]
        C = 2,
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_D)]
        D = 3,
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_E)]
        E = 4,
        [LocDisplayName(BuildingCodeStrings.Property_SoilClassification_F)]
        F = 5,
    }
}
