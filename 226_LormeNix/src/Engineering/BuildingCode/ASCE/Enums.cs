/*
 * Choice lists for wind, snow, rain, enclosure, importance and wall-bracing settings. Each value
 * is tagged with a display-name key from BuildingCodeStrings. Every member here has an explicit
 * number starting at 0, so the first listed member is also the value a default-initialized field
 * holds.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.ASCE
{
    public enum BuildingRigidityClassification
    {
        [LocDisplayName(BuildingCodeStrings.ASCE7_Wind_BuildingRigidity_Flexible)]
        Flexible = 0,
        [LocDisplayName(BuildingCodeStrings.ASCE7_Wind_BuildingRigidity_Rigid)]
        Rigid = 1,
    }

    /// <summary>
    /// Part1AndPart3 is the only named value, so it is also the default.
    /// </summary>
    public enum CAndCMethodTypes
    {
        [LocDisplayName(BuildingCodeStrings.ASCE710_Part1AndPart3)]
        Part1AndPart3 = 0,
    }

    /// <summary>
    /// Yes is 0 and No is 1, so an unset field reads Yes; the rain and wind consideration options
    /// use the same order.
    /// </summary>
    public enum CsForFarmApplicationsOptions
    {
        [LocDisplayName(BuildingCodeStrings.CsForFarmApplicationsYes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.CsForFarmApplicationsNo)]
        No = 1,
    }

    /// <summary>
    /// PartiallyEnclosed, not Enclosed, is 0 and so is the default. PartiallyOpen = 3 is placed
    /// after Open, so the numbers follow the listed order rather than any ranking.
    /// </summary>
    public enum EnclosureClassification
    {
        [LocDisplayName(BuildingCodeStrings.ASCE7_Enclosure_Classification_Partially_Enclosed)]
        PartiallyEnclosed = 0,
        [LocDisplayName(BuildingCodeStrings.ASCE7_Enclosure_Classification_Enclosed)]
        Enclosed = 1,
        [LocDisplayName(BuildingCodeStrings.ASCE7_Enclosure_Classification_Open)]
        Open = 2,
        [LocDisplayName(BuildingCodeStrings.ASCE7_Enclosure_Classification_Partially_Open)]
        PartiallyOpen = 3,
    }

    /// <summary>
    /// Farm_Buildings = 0 is the default, and the other three take 1 to 3 in listed order.
    /// </summary>
    public enum ImportanceFactor
    {
        [LocDisplayName(BuildingCodeStrings.Importance_Factor_Farm_Buildings)]
        Farm_Buildings = 0,
        [LocDisplayName(BuildingCodeStrings.Importance_Factor_General_Construction)]
        General_Construction = 1,
        [LocDisplayName(BuildingCodeStrings.Importance_Factor_Assembly_Halls)]
        Assembly_Halls = 2,
        [LocDisplayName(BuildingCodeStrings.Importance_Factor_Essential_Facilities)]
        Essential_Facilities = 3,
    }

    /// <summary>
    /// DirectionalProcedure is the only named value, so it is also the default.
    /// </summary>
    public enum MWFRSMethodTypes
    {
        [LocDisplayName(BuildingCodeStrings.ASCE710_DirectionalProcedure)]
        DirectionalProcedure = 0,
    }

    public enum RainConsiderationOptions
    {
        [LocDisplayName(BuildingCodeStrings.RainConsiderationOptions_NA_Yes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.RainConsiderationOptions_NA_No)]
        No = 1,
    }

    /// <summary>
    /// As_Required = 0 is the default surcharge setting.
    /// </summary>
    public enum RainOnSnowSurcharge
    {
        [LocDisplayName(BuildingCodeStrings.Rain_On_Snow_Surcharge_As_Required)]
        As_Required = 0,
        [LocDisplayName(BuildingCodeStrings.Rain_On_Snow_Surcharge_No)]
        No = 1,
    }

    /// <summary>
    /// ASCE_Full = 0 is the default, with partial and sheltered exposure at 1 and 2.
    /// </summary>
    public enum RoofExposure
    {
        [LocDisplayName(BuildingCodeStrings.Roof_Exposure_Fully_Exposed)]
        ASCE_Full = 0,
        [LocDisplayName(BuildingCodeStrings.Roof_Exposure_Partially_Exposed)]
        ASCE_Partial = 1,
        [LocDisplayName(BuildingCodeStrings.Roof_Exposure_Sheltered)]
        ASCE_Sheltered = 2,
    }

    public enum RoofSurface
    {
        [LocDisplayName(BuildingCodeStrings.Roof_Surface_Unobstructed_Slippery)]
        Unobstructed_Slippery = 0,
        [LocDisplayName(BuildingCodeStrings.Roof_Surface_Other)]
        Other = 1,
    }

    public enum RoofVentilation
    {
        [LocDisplayName(BuildingCodeStrings.Roof_Ventilation_Ventilated)]
        Ventilated = 0,
        [LocDisplayName(BuildingCodeStrings.Roof_Ventilation_Unventilated)]
        Unventilated = 1,
    }

    /// <summary>
    /// ASCE = 0 is the default method and Unfactored is 1.
    /// </summary>
    public enum SnowDesignMethod
    {
        [LocDisplayName(BuildingCodeStrings.ASCE7_SnowDesignMethod_ASCE7)]
        ASCE = 0,
        [LocDisplayName(BuildingCodeStrings.ASCE7_SnowDesignMethod_Unfactored)]
        Unfactored = 1,
    }

    /// <summary>
    /// ASCE_Other = 0 is the default, and the four temperature states take 1 to 4 in listed order.
    /// </summary>
    public enum ThermalFactor
    {
        [LocDisplayName(BuildingCodeStrings.Thermal_Factor_All_Other_Structures)]
        ASCE_Other = 0,
        [LocDisplayName(BuildingCodeStrings.Thermal_Factor_Just_Below_Freezing)]
        ASCE_JustBelowFreezing = 1,
        [LocDisplayName(BuildingCodeStrings.Thermal_Factor_Just_Above_Freezing)]
        ASCE_JustAboveFreezing = 2,
        [LocDisplayName(BuildingCodeStrings.Thermal_Factor_Continuously_Heated)]
        ASCE_ContinuouslyHeated = 3,
        [LocDisplayName(BuildingCodeStrings.Thermal_Factor_Kept_Below_Freezing)]
        ASCE_KeptBelowFreezing = 4,
    }

    /// <summary>
    /// IRC = 0 is the default project type.
    /// </summary>
    public enum WallBracingProjectType
    {
        [LocDisplayName(BuildingCodeStrings.Property_WallBracingProjectType_IRC)]
        IRC = 0,
        [LocDisplayName(BuildingCodeStrings.Property_WallBracingProjectType_DetachedOne)]
        DetachedOne = 1,
        [LocDisplayName(BuildingCodeStrings.Property_WallBracingProjectType_DetachedTwo)]
        DetachedTwo = 2,
        [LocDisplayName(BuildingCodeStrings.Property_WallBracingProjectType_Townhouse)]
        Townhouse = 3,
    }

    /// <summary>
    /// Unlike the two-valued rain option, this one has a third choice, UserDefined = 2, after No.
    /// </summary>
    public enum WindConsiderationOptions
    {
        [LocDisplayName(BuildingCodeStrings.WindConsiderationOptions_Yes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.WindConsiderationOptions_NA_No)]
        No = 1,
        [LocDisplayName(BuildingCodeStrings.WindConsiderationOptions_UserDefined)]
        UserDefined = 2,
    }

    /// <summary>
    /// MethodTwo is the only named value, so it is also the default.
    /// </summary>
    public enum WindLoadingMethod
    {
        [LocDisplayName(BuildingCodeStrings.ASCE7_Wind_Method_2)]
        MethodTwo = 0,
    }
}
