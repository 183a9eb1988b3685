using System;
using System.Collections.Generic;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.AutoDimension;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// How a dimension came to be: picked by the user, shown only while a tool runs, or a deck's.
    /// </summary>
    public enum DimensionType
    {
        Picked,
        Temporary,
        Deck,
        // Part 088's template set-downs: where a set-down distance is measured, square to the
        // chord at the bearing, or plumb at the cut.
        Bearing,
        PlumbCut
    }

    /// <summary>
    /// Whether a dimension's line sits where its layout puts it or where the user moved it.
    /// </summary>
    public enum DimensionPlacement
    {
        Automatic,
        ManualPlacement
    }

    /// <summary>
    /// The group whose midfix a label's text takes.
    /// </summary>
    public enum MidfixGroupEnum
    {
        Default,
        DimensionLine,
        OutlookerFascia,
        // Part 204: no midfix group (a consolidated material list item).
        Nothing
    }

    /// <summary>
    /// The group labels are consolidated in.
    /// </summary>
    public enum ConsolidationGroupEnum
    {
        None,
        Dimension,
        OutLookerFascia,
        // Part 204 (and 197's holdowns): a header's parts, the holdowns' labels, the wood members.
        HeaderPart,
        HoldownsLabel,
        WoodMembers
    }

    /// <summary>
    /// Marks an entity type whose markup can be transferred between jobs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TransferableMarkupAttribute : Attribute
    {
    }

    /// <summary>
    /// A dimension entity: a measured segment with a label.
    /// </summary>
    public interface IDimension : IDraw, IEntityLabel, IEntity
    {
        Point3D StartPt { get; }

        /// <summary>
        /// How many dimensions lie between this one and what it measures.
        /// </summary>
        int NestLevel { get; }

        /// <summary>
        /// Where the label was first drawn, before the user moved it.
        /// </summary>
        System.Drawing.PointF OriginalLabelLocation { get; }

        DimensionPurpose Purpose { get; }

        // What the structure integration (part 185) and the reports (part 186) read of a dimension
        // (part 196's DimensionEntity holds each under the same name).

        /// <summary>The measured segment, from its start point to its end point.</summary>
        LineSeg DimensionSegment { get; }

        FPoint StartPoint { get; }

        FPoint EndPoint { get; }

        /// <summary>True for a dimension the wall makes and keeps itself (false for one the user placed).</summary>
        bool AutoManage { get; }

        /// <summary>True when the dimension is drawn as a bar annotation (a label).</summary>
        bool IsBarAnnotation { get; }

        /// <summary>True for a dimension shown only while a command runs.</summary>
        bool IsTemporaryDimension { get; }

        /// <summary>The dimension's settings.</summary>
        Daldaren.Shared.DisplayProperties.IDimensionProperties DimensionProps { get; }

        DimensionFormat DimensionFormat { get; }
    }

    /// <summary>
    /// The measured segment of a dimension, read without its entity type.
    /// </summary>
    public interface IDimensionInfo
    {
        FPoint StartPoint { get; }

        bool IsHorizontal { get; }

        bool IsVertical { get; }

        DimensionFormat Format { get; }
    }

    /// <summary>
    /// A dimension that carries its type (picked, temporary, deck).
    /// </summary>
    public interface IDimensionType
    {
    }

    /// <summary>
    /// An entity whose label runs along a line.
    /// </summary>
    public interface ILinearEntityLabel
    {
    }

    /// <summary>
    /// A linear-label entity with more label settings.
    /// </summary>
    public interface ILinearEntityLabelEx
    {
    }

    /// <summary>
    /// An entity whose label text scales.
    /// </summary>
    public interface ILabelScalableTextInformation
    {
    }

    /// <summary>
    /// An entity whose area other labels keep clear of when they look for a free place.
    /// </summary>
    public interface IUsedInFindVacantMaterialLabelLocation
    {
        PolygonN InterferencePolygon { get; }
    }

    /// <summary>
    /// An entity allowed in an object block.
    /// </summary>
    public interface IAllowedInObjectBlock
    {
    }

    /// <summary>
    /// An entity carrying extra truss data.
    /// </summary>
    public interface IExtraTrussDataEntity
    {
    }

    /// <summary>
    /// The settings labels are consolidated by.
    /// </summary>
    public interface IConsolidationCodeSettings
    {
    }
}

namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// The line style of a truss dimension; None reads as Default. Its values are also the lines
    /// (display switches, family AutoDimension) of a truss's dimension labels: a line's value is
    /// its switch bit, so the enum holds at most 63 lines and the rest go on in
    /// <see cref="TrussDimensionLineStyleID2"/>. (It stands in this namespace, where part 186
    /// names it; part 196 imports both.)
    /// </summary>
    public enum TrussDimensionLineStyleID
    {
        None,
        Default,
        Triangle,
        // The truss dimension labels part 186's truss display switches (values 3 on).
        RightOverallLabel,
        RightDupOverallLabel,
        RightBottomLabel,
        RightDupBottomLabel,
        LeftBotAutoLabel,
        LeftOverAllLabel,
        LeftTopAutoLabel,
        UPLeftOverAllLabel,
        UPLeftDupOverAllLabel,
        UPLeftTopAutoLabel,
        LeftBotBelowDupAutoLabel,
        LeftDupOverAllLabel,
        LeftTopBelowDupAutoLabel,
        LeftDupBotAutoLabel,
        LeftDupTopAutoLabel,
        LeftPanelLengthLabel,
        LeftOverallBottomLabel,
        RightOverallBottomLabel,
        BRRightOverallLabel,
        TopLeftBot,
        TopLeftMid,
        CantilevRightRoofSlope,
        CantilevLeftRoofSlope,
        CantilevRightFloorPitch,
        CantilevLeftFloorPitch,
        CantilevRightSlopeLabel,
        CantilevLeftSlopeLabel
    }

    /// <summary>
    /// The further lines of a truss's dimension labels (part 186's truss display), past those of
    /// <see cref="TrussDimensionLineStyleID"/>; a line's value is its switch bit.
    /// </summary>
    public enum TrussDimensionLineStyleID2
    {
        UPLBotLabel,
        UPLDupBotLabel,
        TopLeftTop,
        TopRightTop,
        TopRightMid,
        CantilevRightSlopeLabel,
        CantilevLeftSlopeLabel,
        TopLeftGrabBarExtLine,
        TopLeftGrabBarLengthLine,
        BRRightWebTopFirstTopAngle
    }

    /// <summary>
    /// How a dimension's value is written and marked.
    /// </summary>
    public enum DimensionFormat
    {
        Decimal,
        DecimalBarsInside,
        DecimalBarsOutside,
        BarsOutside,
        Hundredths,
        Arch,
        ArchCenterline,
        CitySpecific,
        EndFractionWithBar,
        EndFractionWithOutBar,
        EndFractionWithOutBarWithPrefix,
        EndFractionInBoxCenterline,
        OffsetInside,
        OffsetOutside,
        // Part 204's wall auto-dimensions: each on a bit of its own above the values before, as the
        // wall combines them (BoldFirst | GreaterThanEqual3_8).
        Normal = 1 << 4,
        Inches = 1 << 5,
        Length = 1 << 6,
        Height = 1 << 7,
        Width = 1 << 8,
        Full = 1 << 9,
        Note = 1 << 10,
        FeetAndInchesDecimal = 1 << 11,
        FeetAndInchesFraction = 1 << 12,
        FractionalInches = 1 << 13,
        HalfWidth = 1 << 14,
        Square = 1 << 15,
        BoldFirst = 1 << 16,
        Tick = 1 << 17,
        Custom = 1 << 18,
        Tiny = 1 << 19,
        Offset = 1 << 20,
        GreaterThanEqual3_8 = 1 << 21,
        BrickworkMemberLeft = 1 << 22,
        BrickworkMemberRight = 1 << 23,
        BrickworkMemberRightLeft = 1 << 24,
        WebStiffenerLeft = 1 << 25,
        WebStiffenerRight = 1 << 26,
        // Part 186's wall elevation: a dimension drawn as a linear annotation (an opening's
        // note), on the next free bit.
        LinearAnnotation = 1 << 27
    }

    /// <summary>
    /// What a dimension was made for.
    /// </summary>
    public enum DimensionPurpose
    {
        Unknown,
        AutoManaged,
        Decking,
        CityBuildOrder,
        DimensionChain,
        DimensionChainSingle,
        DimensionChainSpaceToSpace,
        // What part 204's wall auto-dimensions measure.
        BottomPlatePackerCount,
        Bracing,
        ChainStrapping,
        ChainStud,
        DropOffHeight,
        FullBrickWidth,
        HeaderCrippleHeight,
        HeaderHeight,
        InternalRoomLabelAndDim,
        JunctionPanel,
        LeftCrippleSpacing,
        Length,
        MajorComponent,
        Member,
        NonSlopedTopPlate,
        OpeningChain,
        OpeningWidth,
        OverallLengthBrickCount,
        OverallLengthBrickGap,
        OverallWallHeight,
        PanelHoldback,
        Pocket,
        RightCrippleSpacing,
        RightWallHeight,
        Sheathing,
        SillCrippleHeight,
        VerticalCrippleSpacing,
        WallHeight,
        WallSquare,
        WindowHeight,
        WindowSillHeight,
        // What part 186's wall elevation and layout reports measure, appended.
        ChainOpeningsDimension,
        CommonBlockingHeight,
        CommonHeadersChainBottom,
        ConsolidatedOpenings,
        ConsolidatedOpenings_ViewLayout,
        Diagonal,
        HeaderCrippleChain,
        HeaderExtension,
        Height_WallSection,
        InchesOnlyDimension,
        MajorComponentSize,
        OpeningDimensionChain,
        OpeningDropOffHeight,
        OpeningHeight,
        OpeningSillHeight,
        OpeningSize,
        Openings_WallLayout,
        OverallLength,
        Overall_WallLayout,
        Overall_WallSection,
        PostToPost_ViewLayout,
        SheathingSize,
        SideOpeningDimension,
        SillCrippleChain,
        SiteHardware,
        SquaredDimension,
        StrapWasherNailToEnd,
        StudToStudDifferentMaterial,
        StudToStudSameMaterial,
        StudToStudTransition,
        WallHeightLeft,
        WallHeightLeftMiddle,
        WallHeightMiddle,
        WallHeightRight,
        WallHeightRightMiddle,
        WallRooms,
        WallStudsChain
    }

    /// <summary>
    /// An entity that carries an auto-dimension profile; it holds the dimensions made from it (the
    /// elevation report, part 186, reads them from its Entities).
    /// </summary>
    public interface IContainAutoDimensionProfile : IEntityParent
    {
    }
}
