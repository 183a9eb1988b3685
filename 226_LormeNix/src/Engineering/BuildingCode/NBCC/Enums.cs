/*
 * NBCC choice lists for the CC and MWFRS roof zone kinds, importance category, opening conditions
 * and roof exposure. The last three tag their explicitly numbered values with display-name keys
 * from BuildingCodeStrings.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
    [Serializable]
    public enum CCRoofZoneType
    {
        Exterior = 0,
        Exterior_sPrime = 1,
        Corner = 2,
        /// <summary>
        /// Automatic = 3 is a plain value like the zones before it, and a default-initialized field
        /// reads Exterior.
        /// </summary>
        Automatic = 3,
    }

    [Serializable]
    public enum MWFRSRoofZoneType
    {
        GableEnd = 0,
        Interior = 1,
    }

    /// <summary>
    /// CommercialLow = 0 is the default, and Farm (4) and Residential (5) come after the four
    /// commercial levels.
    /// </summary>
    public enum NBCCImportanceCategory
    {
        [LocDisplayName(BuildingCodeStrings.NBCCLoadStandardProps_ImportanceLevel_Low)]
        CommercialLow = 0,
        [LocDisplayName(BuildingCodeStrings.NBCCLoadStandardProps_ImportanceLevel_Normal)]
        CommercialNormal = 1,
        [LocDisplayName(BuildingCodeStrings.NBCCImportanceCommercialEmergencyShelter)]
        CommercialEmergencyShelter = 2,
        [LocDisplayName(BuildingCodeStrings.NBCCLoadStandardProps_ImportanceLevel_PostDisaster)]
        CommercialPostDisaster = 3,
        [LocDisplayName(BuildingCodeStrings.NBCCLoadStandardProps_ImportanceLevel_Farm_LHO)]
        Farm = 4,
        [LocDisplayName(BuildingCodeStrings.NBCCLoadStandardProps_ImportanceLevel_Residential_HSB)]
        Residential = 5,
    }

    public enum OpeningConditions
    {
        [LocDisplayName(BuildingCodeStrings.OpeningConditions_I)]
        Category1 = 0,
        [LocDisplayName(BuildingCodeStrings.OpeningConditions_II)]
        Category2 = 1,
        [LocDisplayName(BuildingCodeStrings.OpeningConditions_III)]
        Category3 = 2,
    }

    /// <summary>
    /// The underlying type is byte, so every value must fit in 0 to 255. Partially follows
    /// NorthOfTreeLine = 2, so it is 3, and it has no display tag.
    /// </summary>
    public enum RoofExposureType : byte
    {
        [LocDisplayName(BuildingCodeStrings.NBCCRoofExposureType_No)]
        No = 0,
        [LocDisplayName(BuildingCodeStrings.NBCCRoofExposureType_Yes)]
        Yes = 1,
        [LocDisplayName(BuildingCodeStrings.NBCCRoofExposureType_NorthOfTreeline)]
        NorthOfTreeLine = 2,
        // Read by the truss defaults (part 276) under these names.
        Partially,
    }
}
