using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

namespace Lormenix.Design
{
    // The member a framer hands to a design engine (part 071): what it is, where it stands, its
    // loads and supports, and the products to consider for it. Several enums are turned into the
    // calculation's by name (part 009, FromFramer), so their members carry the names it reads.

    public interface IMemberPayload
    {
        Guid EntityID { get; }

        string MemberLabel { get; }

        string DesignTag { get; }

        DesignEngineMemberType MemberType { get; }

        BuildingCodeType BuildingCode { get; }

        /// <summary>
        /// The building's importance category, as the calculation numbers its importance factors.
        /// </summary>
        int BuildingImportance { get; }

        IRegionalPayloadData RegionalPayloadData { get; }

        ILoadDurationFactors UserDefinedLDFs { get; }

        IDeflectionCriteria DeflectionCriteria { get; }

        PreferredFastener PreferredFastener { get; }

        PreferredFastenerManufacturer PreferredFastenerManufacturer { get; }

        ServiceLevel ServiceLevel { get; }

        UsageCategory UsageCategory { get; }

        ILoadingContainer Loads { get; }

        IEnumerable<ISupport> Supports { get; }

        IProduct DefaultProduct { get; }

        IEnumerable<IProduct> ConsiderList { get; }

        float Length(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// A beam, joist or rafter: spanning between its supports, or fully supported along its length.
    /// </summary>
    public interface IHorizontalMemberPayload : IMemberPayload
    {
        bool FullySupported { get; }

        bool OverrideCantileverLimitations { get; }

        IHorizontalBracing Bracing { get; }

        EndCutCondition StartEndCutCondition { get; }

        EndCutCondition EndEndCutCondition { get; }

        IEndCutDetail StartEndCutDetail { get; }

        IEndCutDetail EndEndCutDetail { get; }

        IEnumerable<IHole> Holes { get; }

        IFloorPerformance Performance { get; }

        float Slope(AngleMeasurementUnit angleUnit);

        float RollAngle(AngleMeasurementUnit angleUnit);

        IEnumerable<float> SquashBlockLocations(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// A column or post.
    /// </summary>
    public interface IVerticalMemberPayload : IMemberPayload
    {
        bool Repetitive { get; }

        bool ColumnCap { get; }

        IVerticalBracing Bracing { get; }
    }

    public interface IHorizontalBracing
    {
        bool CustomMemberBracingUsed { get; }

        float UnbracedLengthAtTop(LengthMeasurementUnit lengthUnit);

        float UnbracedLengthAtBottom(LengthMeasurementUnit lengthUnit);
    }

    public interface IVerticalBracing
    {
        float UnbracedLengthAlongStrongAxis(LengthMeasurementUnit lengthUnit);

        float UnbracedLengthAlongWeakAxis(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// The notch or bevel cut at an end of the member.
    /// </summary>
    public interface IEndCutDetail
    {
        float NotchLength(LengthMeasurementUnit lengthUnit);

        float NotchHeight(LengthMeasurementUnit lengthUnit);

        float HeelHeight(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// Load duration factors the user set for the member; 0 leaves the building code's.
    /// </summary>
    public interface ILoadDurationFactors
    {
        float Dead { get; }

        float Live { get; }

        float Snow { get; }

        float Wind { get; }

        float RoofLive { get; }
    }

    /// <summary>
    /// Deflection limits of the member, as ratios of the span (L/ratio) and as lengths, each length
    /// checked only when its Observe flag is set.
    /// </summary>
    public interface IDeflectionCriteria
    {
        float SpanLiveLoadRatio { get; }

        bool ObserveSpanLiveLoadLimit { get; }

        float SpanLiveLoadLimit(LengthMeasurementUnit lengthUnit);

        float SpanTotalLoadRatio { get; }

        bool ObserveSpanTotalLoadLimit { get; }

        float SpanTotalLoadLimit(LengthMeasurementUnit lengthUnit);

        float CantileverLiveLoadRatio { get; }

        bool ObserveCantileverLiveLoadLimit { get; }

        float CantileverLiveLoadLimit(LengthMeasurementUnit lengthUnit);

        float CantileverTotalLoadRatio { get; }

        bool ObserveCantileverTotalLoadLimit { get; }

        float CantileverTotalLoadLimit(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// Data of the member that only some regions' codes use.
    /// </summary>
    public interface IRegionalPayloadData
    {
    }

    public interface INbccRegionalPayloadData : IRegionalPayloadData
    {
        NbccOccupancyCategory OccupancyCategory { get; }
    }

    public enum NbccOccupancyCategory
    {
        Part4,
        Part9,
        Residential,
        Commercial,
    }

    /// <summary>
    /// The floor's vibration and performance settings that the calculation takes into account.
    /// </summary>
    public interface IFloorPerformance
    {
        FloorBlocking Blocking { get; }

        int RowsOfBlocking { get; }

        FloorStrapping Strapping { get; }

        int RowsOfStrapping { get; }

        FloorCeiling Ceiling { get; }

        float CeilingThickness(LengthMeasurementUnit lengthUnit);

        FloorDecking Decking { get; }

        float DeckingThickness(LengthMeasurementUnit lengthUnit);

        FloorDeckingAttachment DeckingAttachment { get; }

        bool PerpendicularPartitions { get; }

        bool PouredFloor { get; }

        bool Repetitive { get; }

        bool ApplyGarageFloorLoad { get; }

        bool ApplyOfficeSafeLoad { get; }
    }

    public enum FloorBlocking { None, OnePly, TwoPly, Bridging }

    public enum FloorStrapping { None, Strap_1x2, Strap_1x3, Strap_1x4, Strap_1x5, Strap_1x6, Strap_2x2, Strap_2x3, Strap_2x4, Strap_2x5, Strap_2x6 }

    public enum FloorCeiling { None, Gypsum, Suspended, PlasterBoardTwelvePtFiveMM, PlasterBoardFifteenMM, PlasterBoardNineteenMM, PlasterBoardTwoXTwelvePtFiveMM, PlasterBoardTwoXFifteenMM, PlasterBoardThirtyOnePtFiveMM }

    public enum FloorDecking { None, Other, Plywood_DF, Plywood_Softwood, OSB, OSB2, OSB3, OSB4, P4, P5 }

    public enum FloorDeckingAttachment { None, GluedAndNailed, Nailed, Other }

    /// <summary>
    /// The role of the member in the structure.
    /// </summary>
    public enum DesignEngineMemberType
    {
        FloorJoist,
        RoofJoist,
        FlushBeam,
        DroppedBeam,
        FlushRoofBeam,
        DroppedRoofBeam,
        WallHeader,
        Column,
        Joist,
        Girder,
        Header,
        Floor,
        TopMountedBeam,
        HangingBeam,
        TopMountedRoofBeam,
        HangingRoofBeam,
        StraddlingColumn,
    }

    /// <summary>
    /// The building code the member is designed to; DependOnLocation leaves it to the project's
    /// location.
    /// </summary>
    public enum BuildingCodeType
    {
        DependOnLocation,
        Other,
        IBC2000,
        IBC2003,
        IBC2006,
        IBC2009,
        IRC2009,
        IBC2012,
        IRC2012,
        IBC2015,
        IRC2015,
        IBC2018,
        IRC2018,
        IBC2021,
        IRC2021,
        IBC2024,
        IRC2024,
        NBCC1995,
        NBCC2005,
        NBCC2010,
        NBCC2015,
        NBCC2020,
        NBCC2025,
        ASCE_3_02,
        IBC_2_03,
        IBC_2_06,
        IBC_2_09,
        IBC_2_12,
        IBC_2_15,
        NDS_12,
        NDS_15,
        WSD_21,
        WSD_24,
        WSD_27,
        WSD_30,
        BC_070,
        BC_101,
        NBC,
        NBC_14,
    }

    public enum EndCutCondition
    {
        Square,
        Plumb,
        Notch,
        Taper,
        Tapered,
    }

    public enum HoleShape
    {
        Circular,
        Ellipse,
        Rectangular,
        Obround,
        RoundedRectangular,
    }

    public enum PreferredFastener
    {
        Nails,
        Screws,
        Bolts,
    }

    public enum PreferredFastenerManufacturer
    {
        None,
        Simpson_Strong_Tie,
        Simpson_Connectors,
        USP_Structural_Connectors,
        FastenMaster,
        LormeNix_Connectors,
    }

    public enum ServiceLevel
    {
        DryUse,
        MoistUse,
        WetUse,
    }

    /// <summary>
    /// The usage category of the member under the Canadian code, numbered as the calculation
    /// numbers it (Alpha is none).
    /// </summary>
    public enum UsageCategory
    {
        Alpha,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        SnowLessThan1000,
        SnowGreaterThan1000,
        Wind,
        Earthquake,
    }

    /// <summary>
    /// A product considered for the member: its material, plies, rotation and spacing.
    /// </summary>
    public interface IProduct
    {
        IMaterialInfo MaterialDetails { get; }

        int Plies { get; }

        bool IsRotated { get; }

        float OnCenterSpacing(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// A material of the catalogue; MaterialID is the calculation's product number.
    /// </summary>
    public interface IMaterialInfo
    {
        Guid ID { get; }

        string MaterialID { get; }

        string Name { get; }

        float Cost { get; }

        float MaterialWidth(LengthMeasurementUnit lengthUnit);

        float MaterialDepth(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// The kind of fastener of a connector, as reported.
    /// </summary>
    public enum ConnectorTypeReport
    {
        Nail,
        Screw,
        Bolt,
    }
}
