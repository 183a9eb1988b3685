using System;
using LormeNix.DisplayProperties;
using LormeNix.BuildingCode.NorthAmerica.Resources;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Defaults
{
    [Serializable]
    public enum ACUnitSize
    {
        None = 0,
        Unit120lb5ft = 1,
        Unit150lb5ft = 2,
        Unit200lb5ft = 3,
        UserDefined = 4,
        // Read by the truss defaults (part 276) under these names.
        Tons,
    }

    /// <summary>
    /// ASY_MAX_CONN equals the number of members before it.
    /// </summary>
    [Serializable]
    public enum AssemblyConnTypeEnum
    {
        CONN_NAILED = 0,
        CONN_GLUED = 1,
        CONN_NONE = 2,
        ASY_MAX_CONN = 3,
    }

    [Serializable]
    public enum BottomChordLiveLoadType
    {
        None = 0,
        IBC = 1,
        // Read by the truss defaults (part 276) under these names.
        IBC2000,
        IBC2006,
        NBCC,
    }

    [Serializable]
    public enum ConcurrentLoadType
    {
        DeadOnly = 0,
        LiveAndDead = 1,
    }

    [Serializable]
    public enum LiveLoadCondEnum
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.LiveLoadCondEnum_LLC_INCLUDE_ALL_LIVE_LOADS)]
        LLC_INCLUDE_ALL_LIVE_LOADS = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.LiveLoadCondEnum_LLC_INCLUDE_ONLY_LONG_TERM_LIVE_LOADS)]
        LLC_INCLUDE_ONLY_LONG_TERM_LIVE_LOADS = 1,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.LiveLoadCondEnum_LLC_INCLUDE_NO_ADDITIONAL_LIVE_LOADS)]
        LLC_INCLUDE_NO_ADDITIONAL_LIVE_LOADS = 2,
    }

    [Serializable]
    public enum LoadDistributionDesignMethodsEnum
    {
        None = 0,
        EngineeringLoadedTrussDesign = 1,
        LayoutLoadedTrussDesign = 2,
        FullIntegratedTrussDesign = 3,
        // Read by the truss defaults (part 276) under these names.
        Truss,
        // Read by part 077's job defaults under these names.
        Chord,
        MemberSize,
        Matrix,
    }

    /// <summary>
    /// No member is 0, so default(LoadOriginEnum) has no name. LO_WIND_AND_SEISMIC (3) equals
    /// LO_WIND | LO_SEISMIC, though the type has no [Flags].
    /// </summary>
    [Serializable]
    public enum LoadOriginEnum
    {
        LO_WIND = 1,
        LO_SEISMIC = 2,
        LO_WIND_AND_SEISMIC = 3,
    }

    [Serializable]
    public enum LoadTypeEnum
    {
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.LoadTypeEnum_LT_CONC)]
        LT_CONC = 0,
        [LocDisplayName(DisplayNameStrings.DisplayNameStringID.LoadTypeEnum_LT_UNIFORM)]
        LT_UNIFORM = 1,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Pressure,
    }

    [Serializable]
    public enum MDSMLayoutLoadedTrussDesignMethodsEnum
    {
        Unknown = 0,
        ConditionMatch = 1,
        ConditionMaximum = 2,
        // Read by the truss defaults (part 276) under these names.
        ModelVerticalWebLoadsSelectively,
    }

    public enum PosDirecEnum
    {
        _XDIR = 0,
        _YDIR = 1,
        _ALONG = 2,
        // Read by the loading (part 278) under these names.
        NULL_POSITION,
        POSITIVEDIR,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        DEF_POS = 5,
    }

    /// <summary>
    /// Values match ASCE.RoofExposure member for member, but the two types are separate.
    /// </summary>
    [Serializable]
    public enum RoofExposureCategory
    {
        FullyExposed = 0,
        PartiallyExposed = 1,
        Sheltered = 2,
        // Read by the North American building codes (part 226) under these names.
        Unknown,
        // Read by the truss defaults (part 276) under these names.
        NotViaPDB,
        OkWithUserInput,
        UserInputEnclosed,
    }

    public enum RoofSlopeCatergory
    {
        None = 0,
        LE7Degree = 1,
        GT7LE20Degree = 2,
        GT20LE27Degree = 3,
        GT27LE45Degree = 4,
        GT45Degree = 5,
    }

    /// <summary>
    /// Members are bit combinations, for example CombinedCornerExteriorRoof 6 = CornerRoof 4 |
    /// ExteriorRoof 2. Bits are reused: Zone3 (32832 = 32768 | 64) contains ExteriorRoofPrime, and
    /// Zone1Prime (32785) contains InteriorWall (17). HasFlag can therefore match unrelated zones,
    /// so compare whole values where the exact zone matters.
    /// </summary>
    [Serializable]
    [Flags]
    public enum RoofZone
    {
        NoZone = 0,
        InteriorRoof = 1,
        ExteriorRoof = 2,
        CombinedExteriorInteriorRoof = 3,
        CornerRoof = 4,
        CombinedCornerInteriorRoof = 5,
        CombinedCornerExteriorRoof = 6,
        /// <summary>
        /// AutomaticGable (9) and AutomaticHip (10) add the InteriorRoof and ExteriorRoof bits to
        /// 8.
        /// </summary>
        Automatic = 8,
        AutomaticGable = 9,
        AutomaticHip = 10,
        InteriorWall = 17,
        ExteriorWall = 34,
        ExteriorRoofPrime = 64,
        ExteriorCornerPrime = 66,
        /// <summary>
        /// 131 = 128 | 2 | 1. It differs from CombinedExteriorInteriorRoof (3) only by the 128 bit,
        /// so the two never compare equal.
        /// </summary>
        CombinedInteriorExteriorRoof = 131,
        CombinedInteriorCornerRoof = 133,
        CombinedExteriorCornerRoof = 134,
        ExteriorRoofSubN = 258,
        ExteriorRoofSubR = 514,
        CornerRoofSubR = 516,
        ExteriorRoofSubE = 1026,
        CornerRoofSubE = 1028,
        InteriorRoofSubPrime = 2049,
        Complement = 32768,
        InteriorRoofComplement = 32769,
        ExteriorRoofComplement = 32770,
        Zone1 = 32784,
        Zone1Prime = 32785,
        Zone2 = 32800,
        Zone3 = 32832,
        // Read by the truss defaults (part 276): a bit of its own, outside the complement bit.
        A = 1 << 16,
    }

    public enum SnowLoadLocation
    {
        Roof = 0,
        Ground = 1,
        IRCGround = 2,
        // Read by the truss defaults (part 276) under these names.
        SpileRoof,
        Tile,
    }

    [Serializable]
    public enum SnowTerrainExposureCategory
    {
        OpenTerrain = 0,
        DenselyForested = 1,
        AllOthers = 2,
        // Read by the truss defaults (part 276) under these names.
        TypeB,
    }

    [Serializable]
    public enum SolarPanelInstallationTypeEnum
    {
        LeftSide = 0,
        RightSide = 1,
        UserDefined = 2,
    }

    [Serializable]
    public enum SolarTypeEnum
    {
        SolarReady = 0,
        CustomSolar = 1,
    }

    /// <summary>
    /// Only the two negative members name no chord; any value &gt;= 0 is a chord.
    /// </summary>
    [Serializable]
    public enum StrongBackLocation
    {
        NoRoomBetweenChords = -2,
        OverlapWeb = -1,
        BottomChord = 0,
        TopChord = 1,
    }

    [Serializable]
    public enum StrongbackLocEnum
    {
        STBK_NONE = 0,
        STBK_INSIDE_OUT = 1,
        STBK_OUTSIDE_IN = 2,
        STBK_FROM_LEFT = 3,
        STBK_FROM_RIGHT = 4,
        STBK_EVEN = 5,
        STBK_AT_CHASE_CENTER = 6,
        STBK_AT_CHASE_VERT = 7,
        STBK_AT_CENTER_SPAN = 8,
        STBK_AT_USER_LOCATIONS = 9,
        STBK_AT_CHASE_VERT_IN = 10,
    }

    [Serializable]
    public enum TrussProfEnum
    {
        [LocDisplayName(BuildingCodeStrings.TrussProfileNotSet)]
        TrussProfNotSet = 0,
        [LocDisplayName(BuildingCodeStrings.TrussProfEnum_Common)]
        TrussProfCommon = 1,
        TrussProfFlat = 2,
        TrussProfFlatBackToBack = 3,
        [LocDisplayName(BuildingCodeStrings.TrussProfEnum_Hip)]
        TrussProfHip = 4,
        TrussProfMono = 5,
        TrussProfMonoBackToBack = 6,
        TrussProfPartialHip = 7,
        TrussProfPartialHipBackToBack = 8,
    }

    [Serializable]
    public enum UnbalancedSnowLoadMethod
    {
        UniformSnowLoadCaseOnly = 0,
        DoForAnyGeometry = 1,
        OnlyAsNeededByCode = 2,
        // Read by the truss defaults (part 276) under these names.
        UseNBCC1995Method,
        UseNBCC2005Method,
    }

    /// <summary>
    /// The values start at 1, so default(WindCCLoadCaseOption) is unnamed.
    /// </summary>
    [Serializable]
    public enum WindCCLoadCaseOption
    {
        SingleEnvelope = 1,
        DirectionalEnvelope = 2,
        // Read by the truss defaults (part 276) under these names.
        Automatic,
    }

    [Serializable]
    public enum WindTrussCategory
    {
        UndefinedTruss = 0,
        CommonTruss = 1,
        HipTruss = 2,
        EndJackTruss = 3,
        CornerTruss = 4,
        // Read by the truss defaults (part 276) under these names.
        NonTypical,
    }
}
