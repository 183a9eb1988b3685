using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode.ASCE
{
    public enum BuildingRigidityClassification
    {
        [LocDisplayName(BuildingCodeStrings.BuildingRigidityFlexible)]
        Flexible = 0,
        [LocDisplayName(BuildingCodeStrings.BuildingRigidityRigid)]
        Rigid = 1,
    }

    /// <summary>
    /// This is the only member, so the unset value 0 is Part1AndPart3.
    /// </summary>
    public enum CAndCMethodTypes
    {
        [LocDisplayName(BuildingCodeStrings.CAndCMethodPart1AndPart3)]
        Part1AndPart3 = 0,
    }

    /// <summary>
    /// Yes is 0, so an unset value reads Yes, and the number is the reverse of a bool, where false
    /// is 0.
    /// </summary>
    public enum CsForFarmApplicationsOptions
    {
        [LocDisplayName(BuildingCodeStrings.CsForFarmApplicationsYes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.CsForFarmApplicationsNo)]
        No = 1,
    }

    /// <summary>
    /// PartiallyEnclosed is 0, so an unset value reads PartiallyEnclosed, not Enclosed.
    /// </summary>
    public enum EnclosureClassification
    {
        [LocDisplayName(BuildingCodeStrings.EnclosurePartiallyEnclosed)]
        PartiallyEnclosed = 0,
        [LocDisplayName(BuildingCodeStrings.EnclosureEnclosed)]
        Enclosed = 1,
        [LocDisplayName(BuildingCodeStrings.EnclosureOpen)]
        Open = 2,
        [LocDisplayName(BuildingCodeStrings.EnclosurePartiallyOpen)]
        PartiallyOpen = 3,
    }

    /// <summary>
    /// Farm_Buildings is 0, so an unset value reads Farm_Buildings.
    /// </summary>
    public enum ImportanceFactor
    {
        [LocDisplayName(BuildingCodeStrings.ImportanceFarmBuildings)]
        Farm_Buildings = 0,
        [LocDisplayName(BuildingCodeStrings.ImportanceGeneralConstruction)]
        General_Construction = 1,
        [LocDisplayName(BuildingCodeStrings.ImportanceAssemblyHalls)]
        Assembly_Halls = 2,
        [LocDisplayName(BuildingCodeStrings.ImportanceEssentialFacilities)]
        Essential_Facilities = 3,
    }

    /// <summary>
    /// This is the only member, so the unset value 0 is DirectionalProcedure.
    /// </summary>
    public enum MWFRSMethodTypes
    {
        [LocDisplayName(BuildingCodeStrings.MWFRSDirectionalProcedure)]
        DirectionalProcedure = 0,
    }

    /// <summary>
    /// Yes is 0, as in CsForFarmApplicationsOptions, so an unset value reads Yes.
    /// </summary>
    public enum RainConsiderationOptions
    {
        [LocDisplayName(BuildingCodeStrings.RainConsiderationYes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.RainConsiderationNo)]
        No = 1,
    }

    /// <summary>
    /// As_Required is 0, so an unset value reads As_Required.
    /// </summary>
    public enum RainOnSnowSurcharge
    {
        [LocDisplayName(BuildingCodeStrings.RainOnSnowAsRequired)]
        As_Required = 0,
        [LocDisplayName(BuildingCodeStrings.RainOnSnowNo)]
        No = 1,
    }

    /// <summary>
    /// Values match Defaults.RoofExposureCategory member for member, but the two types are
    /// separate.
    /// </summary>
    public enum RoofExposure
    {
        [LocDisplayName(BuildingCodeStrings.RoofExposureFull)]
        ASCE_Full = 0,
        [LocDisplayName(BuildingCodeStrings.RoofExposurePartial)]
        ASCE_Partial = 1,
        [LocDisplayName(BuildingCodeStrings.RoofExposureSheltered)]
        ASCE_Sheltered = 2,
    }

    public enum RoofSurface
    {
        [LocDisplayName(BuildingCodeStrings.RoofSurfaceUnobstructedSlippery)]
        Unobstructed_Slippery = 0,
        [LocDisplayName(BuildingCodeStrings.RoofSurfaceOther)]
        Other = 1,
    }

    public enum RoofVentilation
    {
        [LocDisplayName(BuildingCodeStrings.RoofVentilated)]
        Ventilated = 0,
        [LocDisplayName(BuildingCodeStrings.RoofUnventilated)]
        Unventilated = 1,
    }

    public enum SnowDesignMethod
    {
        [LocDisplayName(BuildingCodeStrings.SnowDesignASCE)]
        ASCE = 0,
        [LocDisplayName(BuildingCodeStrings.SnowDesignUnfactored)]
        Unfactored = 1,
    }

    /// <summary>
    /// ASCE_Other is 0 and is the unset value.
    /// </summary>
    public enum ThermalFactor
    {
        [LocDisplayName(BuildingCodeStrings.ThermalOther)]
        ASCE_Other = 0,
        [LocDisplayName(BuildingCodeStrings.ThermalJustBelowFreezing)]
        ASCE_JustBelowFreezing = 1,
        [LocDisplayName(BuildingCodeStrings.ThermalJustAboveFreezing)]
        ASCE_JustAboveFreezing = 2,
        [LocDisplayName(BuildingCodeStrings.ThermalContinuouslyHeated)]
        ASCE_ContinuouslyHeated = 3,
        [LocDisplayName(BuildingCodeStrings.ThermalKeptBelowFreezing)]
        ASCE_KeptBelowFreezing = 4,
    }

    public enum WallBracingProjectType
    {
        [LocDisplayName(BuildingCodeStrings.WallBracingIRC)]
        IRC = 0,
        [LocDisplayName(BuildingCodeStrings.WallBracingDetachedOne)]
        DetachedOne = 1,
        [LocDisplayName(BuildingCodeStrings.WallBracingDetachedTwo)]
        DetachedTwo = 2,
        [LocDisplayName(BuildingCodeStrings.WallBracingTownhouse)]
        Townhouse = 3,
    }

    /// <summary>
    /// Yes is 0, so an unset value reads Yes; UserDefined is 2.
    /// </summary>
    public enum WindConsiderationOptions
    {
        [LocDisplayName(BuildingCodeStrings.WindConsiderationYes)]
        Yes = 0,
        [LocDisplayName(BuildingCodeStrings.WindConsiderationNo)]
        No = 1,
        [LocDisplayName(BuildingCodeStrings.WindConsiderationUserDefined)]
        UserDefined = 2,
    }

    /// <summary>
    /// This is the only member, so the unset value 0 is MethodTwo.
    /// </summary>
    public enum WindLoadingMethod
    {
        [LocDisplayName(BuildingCodeStrings.WindLoadingMethodTwo)]
        MethodTwo = 0,
    }
}
