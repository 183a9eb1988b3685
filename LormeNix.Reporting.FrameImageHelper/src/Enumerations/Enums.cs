// The Enumerations enumerations of the frame images, with the values their callers name.
using System;

namespace LormeNix.Reporting.FrameImageHelper.Enumerations
{
    public enum AngleDimensionPosition
    {
        Closest,
        DimensionEnd,
        Furthest
    }

    public enum ArrowStyle
    {
        AnBoth,
        AnIn,
        AnOut
    }

    public enum BearingDrawStatus
    {
        Normal,
        Drag,
        Hilite
    }

    public enum BearingSide
    {
        Near
    }

    public enum BearingSupportType
    {
        Unknown,
        Normal,
        Primary,
        Secondary
    }

    public enum BearingSymbol
    {
        None,
        Arrow,
        BasePlate,
        BearingAndHanger,
        ConcealedSupport,
        ConcealedSupportWithLedger,
        InternalSupportBottom,
        InternalSupportTop,
        Invisible,
        Ledger,
        Wall
    }

    public enum BevelOutputStyle
    {
        Fill,
        Hatched
    }

    public enum BevelType
    {
        None,
        Double,
        Partial,
        Single,
    }

    public enum BigBearingInnerStyle
    {
        Default,
        Chevron,
        Hatched,
        RevHatched,
        Solid,
        Squeeze,
        X
    }

    public enum ComplianceVersionType
    {
        None,
        DesignComplianceCompliant,
        DesignComplianceNonCompliant,
        Unknown
    }

    public enum DataLocation
    {
        BottomLeft,
        BottomMiddle,
        BottomRight,
        TopLeft,
        TopMiddle,
        TopRight
    }

    public enum DimensionMeasureType
    {
        Centimetres,
        Metres,
        UseGlobalInputSetting
    }

    public enum DimensionOrientation
    {
        None,
        Above,
        AboveWithArrow,
        Aligned,
        Angle,
        Attic,
        BackFacingRafter,
        Below,
        BelowWithArrow,
        BothConventional,
        Bottom,
        BottomChord,
        BottomExternal,
        BottomHorizontal,
        BottomLeft,
        BottomN,
        BottomN1,
        BottomOutside,
        BottomParallel,
        BottomRaked,
        BottomRight,
        BottomStacked,
        BottomVertical,
        Cross,
        Downwards,
        Exterior,
        ForRafterBrace,
        Free,
        Horizontal,
        HorizontalSpecial,
        Interior,
        Internal,
        InternalRaked,
        Left,
        LeftAndBottom,
        LeftAndRight,
        LeftConventional,
        LeftFacingRafter,
        LeftInvertedConventional,
        LeftPerpendicular,
        LeftRaked,
        LeftSlope,
        LeftStandOff,
        LeftToRight,
        Location,
        MaximumJackLength,
        Middle,
        PositionReference,
        PositionReferenceOutside,
        QueenSlope,
        Raked,
        RakedBottom,
        RakedTop,
        ReverseHorizontal,
        ReverseVertical,
        ReverseVerticalFromApex,
        Right,
        RightFacingRafter,
        RightInvertedConventional,
        RightPerpendicular,
        RightRaked,
        RightSlope,
        RightStandOff,
        RightToLeft,
        Roof,
        Setback,
        Slope,
        StackedDownwards,
        StackedHeightPics,
        StackedHorizontalPics,
        StackedUpwards,
        Third,
        Top,
        TopExternal,
        TopHorizontal,
        TopLeft,
        TopLeftDiagonal,
        TopLeftMost,
        TopMost,
        TopN,
        TopN1,
        TopOutside,
        TopParallel,
        TopRight,
        TopRightDiagonal,
        TopStacked,
        TopToBottom,
        TrimmedHorizontal,
        TrimmedVertical,
        TruncatedTopArea,
        Up,
        Upwards,
        Vertical,
        Vertical2,
        VerticalFromApex,
        VerticalOutsideOfContext,
        botHeightPics,
        Auto,
        Revert,
        Horizontal2,
        Forty_Five,
        Nor_East,
        North_West,
        South_East,
        ApexAngled,
        AtPointAngled,
        LeftAngled,
        LeftBottom,
        RightBottom
    }

    public enum DimensionOrientationType
    {
        Horizontal,
        LeftOrRight,
        Magnitude,
        Vertical
    }

    public enum DimensionSetType
    {
        Part,
        TrussApplication,
        TrussType,
        Universal,
        CrossBrace
    }

    public enum DistanceLocation
    {
        Above,
        Centre,
        CentreOnDimension,
        Horizontal,
        Inset,
        Left,
        LeftToRight,
        MidPoint,
        Middle,
        OnLine,
        Outside,
        Start,
        TopToBottom,
        RightOrAboveTick
    }

    /// <summary>
    /// Where a point's distance text stands against its tick, as the report items name it; the
    /// renderer reads the option as a <see cref="DistanceLocation"/>, which holds the same name.
    /// </summary>
    public enum DistanceTextLocation
    {
        RightOrAboveTick
    }

    public enum DistanceStyle
    {
        Unknown,
        Apex,
        ApexXY,
        Distance,
        DrawX,
        End,
        FirstPosition,
        FormattedValue,
        FromStartOfJointToPoint,
        HalfApex,
        HalfLowerApex,
        Hanger,
        Internal,
        JigRef,
        LastPosition,
        LeftArrow,
        LowerApex,
        MaxYValue,
        MeasurePoints,
        MinYValue,
        Normal,
        Previous,
        SetBackAll,
        TwoArrows,
        Undefined,
        Absolute,
        CamberPLine,
        Height,
        MeasuredFromReferenceAlongGrade
    }

    public enum DistanceValue
    {
        ActualValue,
        Delta,
        Height,
        Horizontal,
        Length,
        LongestLength,
        Measured,
        Positive,
        RakedDistance,
        ShortestLength,
        Slope,
        TotalLinearDistance,
        Vertical,
        Width,
        X,
        Y
    }

    public enum EndStyle
    {
        ArchitecturalTick,
        Arrow,
        BendError,
        Circle,
        Closed,
        ClosedApex,
        Dot,
        External,
        LeftCircle,
        LeftClosed,
        LeftDot,
        LongArrow,
        OpenApex,
        OpenArrow,
        RightCircle,
        RightClosed,
        RightDot,
        T,
        Ticks,
        Variable,
        ArchitecturalStroke,
        ArrowForTitleBlock,
        ArrowForTitleBlockCamberLine
    }


    public enum HangerSelection
    {
        All,
        Both,
        LeftFace,
        RightFace,
        // The report items' names of the faces: the renderer takes the left face for the back face.
        Back = LeftFace,
        Front = RightFace
    }

    public enum HangerType
    {
        Unspecified,
        All,
        Embed,
        FactoryFitted,
        Nail,
        Standard
    }

    public enum JigPointSymbol
    {
        Circle,
        Cross,
        Diamond
    }

    public enum LineStyle
    {
        Dashed,
        DottedDash,
        Invisible,
        RawPoints,
        Solid,
        Wmf,
        WmfDash
    }

    public enum MemberTextLocation
    {
        Default,
        Center,
        End,
        Inside,
        Left,
        PosiCenter,
        Right,
        Start
    }

    public enum MemberTextOrientation
    {
        Global,
        InPlace,
        NotRotated,
        Rotated
    }

    public enum MemberTypeSpecialization
    {
        None,
        BackScab,
        EVPosi,
        FrontScab,
        NoSpecialization,
        ScabBraceLine,
        ScabMemberCentre,
        Strongback,
        Strut,
        NotApplicable,
        Commercial_top,
        Commercial_bottom,
        Commercial_web_vertical,
    }

    public enum MomentConnectorPoints
    {
        ColumnJoints,
        ExactTruss,
        Mid,
        RowJoints
    }

    public enum PlateLabelLayoutMode
    {
        Compact,
        MultiRow,
        OffsetPlateLabel,
        Default
    }

    public enum PlateOrientationStyle
    {
        Standard,
        Text,
        UpdateDimensionCornerPosition,
        Words
    }

    public enum PlateQCLegendStyle
    {
        PlateQCLegendStyle_Normal,
        PlateQCLegendStyle_Reduced,
        Summarize,
        kMainDiagram
    }

    public enum PlateReferenceSymbol
    {
        Star,
        kAsterisk,
        kBlowupNode,
        kCross,
        kNone,
        // The report items' names for the symbols the plate draws: none, the cross and the
        // (filled) circle of the blowup node.
        NoSymbol = kNone,
        Cross = kCross,
        Circle = kBlowupNode
    }

    public enum PointPosition
    {
        Left,
        Primary,
        Secondary
    }

    public enum PosiBlockPoint
    {
        Base,
        BaseFulcrum,
        Centre,
        Fulcrum,
        LeftApex,
        RightApex
    }

    public enum RotationStyle
    {
        Normal,
        MirrorAndRotate,
        Mirrored,
        Rotate180,
        RotateAndMirror,
        RotateClockwise90,
        RotateCounterClockwise270,
        RotateCounterClockwise90,
        RotateLinear
    }

    public enum SheathingOrientation
    {
        None,
        Parallel,
        Vertical
    }

    public enum SheathingOutputStyle
    {
        None,
        Box,
        Diagonals,
        Hatching,
        SheeredThicknessOnly
    }

    public enum ShowMemberFilter
    {
        None,
        All,
        ClosingsOnly,
        GablingInform3XDwellingsOnly,
        GablingInform6XDwellingsOnly,
        JacksOnly,
        JacksWithMekorOnly,
        JoistsOnly,
        JoistsWithMekorOnly
    }

    public enum TextOrientation
    {
        Below,
        BestFit,
        Distance,
        Horizontal,
        LeftToRight,
        Parallel,
        VerticalRight
    }

    public enum TextPosition
    {
        Default,
        Above,
        Alternate,
        Below,
        Hidden,
        OutsideTop,
        Top,
        Outside
    }

    public enum TextStyle
    {
        Normal,
        Base,
        Bold,
        Italic,
        Italics,
        Plain,
        Regular,
        Underline,
        Underlined
    }

    public enum TickStyle
    {
        None,
        Both,
        FullArchitecturalTick,
        TickCrossedDistance
    }

    public enum TriStateBool
    {
        notSet,
        Any,
        False,
        OnlyWithin18mm,
        True,
        no,
        yes
    }

    public enum WallEdgePoints
    {
        Both,
        Extremes,
        Inner,
        Outer,
        TopChordWallEdges,
        Upper
    }

    public enum TextHorizontalAlignment
    {
        Center,
        Left,
        Mask,
        Right
    }

    public enum JointLabelFilter
    {
        AllAcademic,
        BearingLabelButBracketOnly,
        OnlyBearingJoints,
        OnlyFritedJoints,
        OnlyJointsWithConnectors,
        OnlyPlatedJoints
    }

    public enum DimensionType
    {
        NotUsed,
        FinalPoint
    }

    public enum PlywoodPoint
    {
        Any,
        AnyVertical,
        BottomMost,
        LeftMost,
        RightMost,
        TopMost
    }

    public enum PitchBreakPointSelection
    {
        AllPitchBreakPoints,
        Any,
        TopChordBetweenUpperLeftAndApex,
        TopChordBetweenUpperRightAndApex
    }

    public enum FullStudOpeningPoint
    {
        Centre,
        Left,
        Right
    }

    public enum PanelOpeningPoint
    {
        AllCorners,
        Bottom,
        Left,
        Right,
        Top
    }

    public enum FloorPoints
    {
        BelowTop,
        ExtremePoints,
        Nominal
    }

    [Flags]
    public enum TextVerticalAlignment
    {
        BaseLine = 1,
        Bottom = 2,
        Top = 4
    }

    public enum CavityWallPoint
    {
        Bottom,
        Left,
        Right
    }

    public enum WoodEngineType
    {
        Member,
        Opening,
        Sheet
    }

    public enum BearingChordFilter
    {
        Unspecified,
        ApplyToBottom,
        ApplyToTop
    }

    public enum HatchStyle
    {
        BackwardDiagonal
    }

    public enum EndHeightDimensionLayout
    {
        EndVerticalsOnly
    }

    public enum DimensionPointId
    {
        DesignPlus
    }


    /// <summary>Text alignment flags of a text setting, combined with |: one horizontal and one vertical value.</summary>
    public static class GraphicsHelperTextAlignment
    {
        public const uint HorizontalLeft = 0;
        public const uint HorizontalRight = 2;
        public const uint HorizontalCenter = 6;
        public const uint VerticalTop = 0;
        public const uint VerticalBottom = 8;
        public const uint VerticalCenter = 16;
    }

    /// <summary>Mid-text settings of a dimension point.</summary>
    public static class MidText
    {
        public const int None = 0;
        public const int ShowBoth = 1;
    }

    /// <summary>Mid-text toggles of a dimension point.</summary>
    public static class MidTextToggle
    {
        public const int MidText = 6;
        public const int Toggle = 7;
    }

    /// <summary>Which of its mid-texts a dimension point shows.</summary>
    public static class ToggleMidTexts
    {
        public const int Original = 8;
        public const int Alternate = 9;
        public const int Temporary = 10;
    }

    /// <summary>Member cut kinds, passed as an int member type.</summary>
    public static class CutType
    {
        public const int Simple = 0;
    }

    /// <summary>Text alignment flags (as the uint text alignment of an output context), combined with |.</summary>
    public static class TextAlignConstant
    {
        public const uint kNoUpdateCP = 0;
        public const uint kCentre = 6;
        public const uint kBaselineLeft = 24;
    }

    /// <summary>The plan layer shown: a layer number, or all of them.</summary>
    public static class PlanLayerSelection
    {
        public const int All = 0;
    }

    /// <summary>Member text filters by their member text names.</summary>
    public static class ShowMemberText
    {
        public const ShowMemberFilter None = ShowMemberFilter.None;
    }

    /// <summary>
    /// The steps a dimension text takes to clear other texts, in order; ShiftRight takes four
    /// steps (ShiftRight to ShiftRight + 3) and MidClear ends the shifting.
    /// </summary>
    public enum PointEvasionMethodLevel
    {
        HardClear = 0,
        SoftClear = 1,
        ShiftRight = 2,
        MidClear = 6,
        HardShiftDown = 7
    }
}
