using System;
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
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

        /// <summary>
        /// Allowable stress (NDS) or limit states (CSA) design; the single member design engine
        /// (part 184) takes the load combinations of its code under it.
        /// </summary>
        DesignMethodology DesignMethod { get; }
    }

    public enum DesignMethodology
    {
        ASD,
        LSD,
    }

    /// <summary>
    /// The importance categories, numbered as <see cref="IMemberPayload.BuildingImportance"/>.
    /// </summary>
    public enum Importance
    {
        I,
        II,
        III,
        IV,
        Temporary_Component_Supplemental_Bracing,
        Undefined,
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

        // What the single member design engine (part 184) asks further of a horizontal member: the
        // CSA vibration (clear span, continuous span share, edition, limit), the beam checks, the
        // members it carries (their hangers and wall connections), and the ply-to-ply fastening.

        bool IsClearSpan { get; }

        float ContinuousSpanCVC { get; }

        bool IsCSA086_14 { get; }

        float MaxVibrationLimit { get; }

        bool IsModelledBeam { get; }

        bool ConsiderMultiplyWidthForBeamStabilityFactor { get; }

        bool ConsiderBeamSecondaryBearingCheckJoist { get; }

        bool ConsiderBeamSecondaryBearingCheckTruss { get; }

        float AllowableCantileverDeflection(LengthMeasurementUnit lengthUnit);

        IEnumerable<ISupportedConnection> SupportedConnections { get; }

        IEnumerable<IFastener> PlyToPlyFastenerConsiderList { get; }

        bool AvoidLaminationAtHangerLocation { get; }

        int MaxUniqueSolutions { get; }

        float UseSameSolutionForLoadsWithin(LineLoadMeasurementUnit lineLoadUnit);

        float MinLaminationLength { get; }

        bool AutomaticallyUseScrewsForLargerLoads { get; }

        float ForLoadsGreaterThan(LineLoadMeasurementUnit lineLoadUnit);

        bool AutomaticallyUseScrewsForThreeOrMore { get; }
    }

    /// <summary>
    /// A column or post.
    /// </summary>
    public interface IVerticalMemberPayload : IMemberPayload
    {
        bool Repetitive { get; }

        bool ColumnCap { get; }

        IVerticalBracingDetails Bracing { get; }

        /// <summary>The products the column bears on and carries (none: null), for crushing.</summary>
        IProduct TopProduct { get; }

        IProduct BottomProduct { get; }

        /// <summary>The bearing areas at its top and bottom, in square inches.</summary>
        double TopArea { get; }

        double BottomArea { get; }
    }

    /// <summary>
    /// A member carried by the one designed (a joist or truss on a hanger, or bearing on it): where
    /// it stands along the member (Center, Start and End), on which face, the hanger's bearing width
    /// (DimensionB) and length (DimensionLb1), and whether the carried member's own load comes
    /// only through its concentrated loads (those whose source id holds SupportedId).
    /// </summary>
    public interface ISupportedConnection
    {
        string SupportedId { get; }

        MemberLoadLocation LoadFace { get; }

        bool DirectLoadsOnly { get; }

        bool IsQPrimeRCalculationNeeded { get; }

        double Start(LengthMeasurementUnit lengthUnit);

        double End(LengthMeasurementUnit lengthUnit);

        double Center(LengthMeasurementUnit lengthUnit);

        float DimensionB(LengthMeasurementUnit lengthUnit);

        float DimensionLb1(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// A payload whose member also carries walls, each on a connection.
    /// </summary>
    public interface ISupportedWallConnections
    {
        IEnumerable<ISupportedConnection> SupportedWallConnections { get; }
    }

    public interface IHorizontalBracing
    {
        bool CustomMemberBracingUsed { get; }

        float UnbracedLengthAtTop(LengthMeasurementUnit lengthUnit);

        float UnbracedLengthAtBottom(LengthMeasurementUnit lengthUnit);
    }

    public interface IVerticalBracingDetails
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
        BlockingPly Blocking { get; }

        int RowsOfBlocking { get; }

        StrappingType Strapping { get; }

        int RowsOfStrapping { get; }

        CeilingType Ceiling { get; }

        float CeilingThickness(LengthMeasurementUnit lengthUnit);

        DeckingType Decking { get; }

        float DeckingThickness(LengthMeasurementUnit lengthUnit);

        DeckingAttachmentType DeckingAttachment { get; }

        bool PerpendicularPartitions { get; }

        bool PouredFloor { get; }

        bool Repetitive { get; }

        bool ApplyGarageFloorLoad { get; }

        bool ApplyOfficeSafeLoad { get; }

        /// <summary>A joist that carries other members, designed as a beam (part 184).</summary>
        bool IsJoistActingAsASupporter { get; }
    }

    // The names after the first line of each are the single member design engine's (part 184), whose
    // CSA vibration check reads them; the first line's are those the member design engine (part 071)
    // hands on by name.

    public enum BlockingPly { None, OnePly, TwoPly, Bridging,
        NoBlocking, SinglePly, DoublePly, MetalBridging, Blocked }

    public enum StrappingType { None, Strap_1x2, Strap_1x3, Strap_1x4, Strap_1x5, Strap_1x6, Strap_2x2, Strap_2x3, Strap_2x4, Strap_2x5, Strap_2x6,
        NoStrapping, OneByFour, OneByFourFour, OneByFive, OneByFiveFour, OneByFiveFive, OneBySix, OneBySeven, OneByEight, OneByNine, OneByTen }

    public enum CeilingType { None, Gypsum, Suspended, PlasterBoardTwelvePtFiveMM, PlasterBoardFifteenMM, PlasterBoardNineteenMM, PlasterBoardTwoXTwelvePtFiveMM, PlasterBoardTwoXFifteenMM, PlasterBoardThirtyOnePtFiveMM,
        NotAttached }

    public enum DeckingType { None, Other, Plywood_DF, Plywood_Softwood, OSB, OSB2, OSB3, OSB4, P4, P5,
        A115, A212 }

    public enum DeckingAttachmentType { None, GluedAndNailed, Nailed, Other,
        Nail, Screw, Glued, GlueAndScrews }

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
        // Roles and kinds that the single member design engine (part 184) tells apart.
        Rafter,
        Truss,
        Post,
        Stud,
        BearingWall,
        Horizontal,
        Sloped,
        Independent,
        RoofBeamSloped,
        RoofBeamVertical,
        DimensionalLumber,
        // The floor members that part 066 prices apart: beams, and glued laminated timber.
        Beam,
        GLT,
        // Part 087: unrestrained beams and channels.
        FloorBeamUnrestrained,
        RoofBeamUnrestrained,
        FloorChannel,
        RoofChannel,
        // Part 004: an outlooker designed as a member of a truss.
        TrussMember,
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
        // The codes that the single member design engine (part 184) designs to: the Canadian ones under
        // CSA O86, the American ones under the NDS.
        CSAO86_10,
        CSAO86_14,
        CSAO86_16,
        ONRV,
        NBCC,
        IRC,
        SBC_2012,
        SBC_2017,
        OBCSB2018,
        OBCSB2021,
        SBC_FF_1998,
        SBC_FF_2004,
    }

    public enum EndCutCondition
    {
        Square,
        Plumb,
        Notch,
        Taper,
        Tapered,
        // End cuts that the single member design engine (part 184) checks.
        CuttingNotches,
        TAPERCUTROOF,
        // A chord end lying over the supports' ends or sides, which part 080's member helper reads.
        LowOverEnds,
        LowOverSides,
        // Part 087: an end with no cut.
        None,
    }

    public enum HoleShape
    {
        Circular,
        Ellipse,
        Rectangular,
        Obround,
        RoundedRectangular,
        // Shapes that the single member design engine (part 184) sizes.
        Oval,
        Square,
        Tapered,
        TruncatedTriangular,
    }

    public enum PreferredFastener
    {
        Nails,
        Screws,
        Bolts,
        // The kinds of a ply-to-ply fastener (IFastener.TypeFastener), as part 184 names them.
        Nail,
        Screw,
        Bolt,
        LAG,
        SinglePlyNail,
        ShortScrews,
        StandardScrews,
        // Read by the roof solid properties (part 065): none chosen, and the design's own choice.
        None,
        Default,
        // Part 204: a header's fastener (whose maker the wall's header settings choose), and a
        // full round head nail.
        HeaderFastener = Default + 1,
        FullRound,
        // Part 186: a two inch fastener (its reports mark it 2F).
        TwoInch = 14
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
        // Read by the roof solid properties (part 065): none given, and the BCSI guide's level.
        None,
        BCSI,
        // Read by the beam properties (part 307): no limit of use.
        Unlimited,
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
        // Part 087: the category used when none is chosen.
        DefaultCategory,
        // Part 004: the outlookers, roofing members of no other category.
        MiscellaneousRoofing,
        // Part 204: the category of a wall's headers (over openings and shear components).
        Wall,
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

        /// <summary>The maker of the material; some makers' capacities scale differently with plies.</summary>
        Guid ManufacturersID { get; }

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

    // The kinds of material that the single member design engine (part 184) designs, each handing
    // on its engineering values for a design standard.

    public interface IWoodMaterialInfo : IMaterialInfo
    {
        string Species { get; }

        float Density(DensityMeasurementUnit densityUnit);
    }

    /// <summary>An engineered wood product.</summary>
    public interface IEwpInfo : IWoodMaterialInfo
    {
    }

    /// <summary>An I-joist: flanges of FlangeDepth on a web of EffectiveWebThickness.</summary>
    public interface IJoistEwpInfo : IEwpInfo
    {
        IIShapeEWPProperties GetIShapeEWPProperties(DesignStandard designStandard);

        float MassPerUnitLength(LineLoadMeasurementUnit lineLoadUnit);

        float EffectiveWebThickness(LengthMeasurementUnit lengthUnit);

        float FlangeDepth(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>A rectangular engineered product (LVL, LSL, PSL, glulam).</summary>
    public interface IRectangularEwpInfo : IEwpInfo
    {
        IRectangularShapeEWPProperties GetRectangularShapeEWPProperties(DesignStandard designStandard);

        ILumberProperties GetLumberProperties(DesignStandard designStandard);
    }

    /// <summary>Sawn lumber: its grade, condition ("G…" green) and treatment ("I" incised).</summary>
    public interface IDimensionalLumberInfo : IWoodMaterialInfo
    {
        string Grade { get; }

        string Condition { get; }

        string Treatment { get; }

        ILumberProperties GetLumberProperties(DesignStandard designStandard);
    }
}
