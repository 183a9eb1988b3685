using System;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    /// <summary>
    /// Automatic is 3 here but 8 in Defaults.RoofZone, so the two do not convert by number.
    /// </summary>
    [Serializable]
    public enum CCRoofZoneType
    {
        Exterior = 0,
        Exterior_sPrime = 1,
        Corner = 2,
        Automatic = 3,
    }

    [Serializable]
    public enum MWFRSRoofZoneType
    {
        GableEnd = 0,
        Interior = 1,
    }

    /// <summary>
    /// CommercialLow is 0, so an unset value reads CommercialLow.
    /// </summary>
    public enum NBCCImportanceCategory
    {
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceCommercialLow)]
        CommercialLow = 0,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceCommercialNormal)]
        CommercialNormal = 1,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceCommercialEmergencyShelter)]
        CommercialEmergencyShelter = 2,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceCommercialPostDisaster)]
        CommercialPostDisaster = 3,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceFarm)]
        Farm = 4,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceResidential)]
        Residential = 5,
    }

    public enum OpeningConditions
    {
        [LocDisplayName(BuildingCodeStrings.OpeningCategory1)]
        Category1 = 0,
        [LocDisplayName(BuildingCodeStrings.OpeningCategory2)]
        Category2 = 1,
        [LocDisplayName(BuildingCodeStrings.OpeningCategory3)]
        Category3 = 2,
    }

    /// <summary>
    /// The type is stored as a byte, so member values must stay within 0–255. No is 0 here, unlike
    /// the ASCE Yes/No options, where Yes is 0.
    /// </summary>
    public enum RoofExposureType : byte
    {
        [LocDisplayName(BuildingCodeStrings.RoofExposureTypeNo)]
        No = 0,
        [LocDisplayName(BuildingCodeStrings.RoofExposureTypeYes)]
        Yes = 1,
        [LocDisplayName(BuildingCodeStrings.RoofExposureTypeNorthOfTreeLine)]
        NorthOfTreeLine = 2,
    }
}
