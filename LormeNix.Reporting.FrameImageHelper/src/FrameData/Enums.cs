// The FrameData enumerations of the frame images, with the values their callers name.
using System;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public enum AnalogMemberType
    {
        Contact,
        LumberSteel
    }

    public enum AnalogPoints
    {
        DistanceCornerToCorner,
        LumberBottom,
        LumberLeft,
        LumberRight,
        LumberTop,
        PlateMostLeftPlateMostRight,
        StudMostLeft,
        StudMostLeftStudMostRight,
        StudMostRight,
        StudTopLeftLumber,
        StudTopPlateLeft,
        StudTopPlateRight,
        StudTopRightLumber
    }

    public enum AnalogType
    {
        BaseNode,
        Node
    }

    public enum AnnotationType
    {
        None,
        AirportMarker,
        BodyWeight,
        CavityWall,
        CentreOfGravity,
        Circle,
        Concrete,
        ConnectorInfo,
        CrossLine,
        Dimension,
        Draw,
        DrawingNote,
        FloorLineTrimmed,
        FloorOutline,
        FloorPanel,
        FromBaseLine,
        GableMeetingAirportMarker,
        GenericText,
        GraphicsWithTextBoundingBoxSkip,
        ItemScaledText,
        LeaderLine,
        Lift,
        Machine,
        Misc,
        Note,
        ObjectLengthAnnotation,
        PlySheet,
        RectangleTextBuilding,
        RectangleTextTank,
        RenderedNote,
        SlingPositions,
        Soakwell,
        Summary,
        SwimmingPool,
        Tank,
        Text,
        TruncatedArea,
        TrussInfo,
        TrussQC,
        Underline,
        Unknown,
        Wall,
        WallColumn,
        WallEndMark,
        WallHeight,
        WallRidge,
        Wmf
    }

    public enum BearingSupportFilter
    {
        NoFilter,
        All,
        BearingOnTopChordNearApex,
        BearingSupportsOnly,
        Primary,
        Secondary,
        ExcludeOutriggers
    }

    public enum BearingType
    {
        Normal,
        Block,
        Fixed,
        Overhang,
        Pinned,
        Resist,
        Swung
    }

    public enum BoardSide
    {
        Undefined,
        BothSides,
        Far,
        Near
    }

    public enum BraceStyle
    {
        BCBContinuousNoReturnBracing,
        BCContinuousContinuousBracing,
        BCContinuousReturnContinuousReturnBracing,
        Baseplate,
        BlockFlat,
        BlockFlatConstrained,
        BlockFlatConstrainedTrunc,
        BlockHand,
        BlockHandConstrained,
        BlockHandConstrainedTrunc,
        BlockVertical,
        BlockVerticalConstrained,
        BlockVerticalConstrainedTrunc,
        BottomChord,
        BottomChordBrace,
        BottomChordDiagonal,
        Brace1,
        BracePattern3TCReturnBracing,
        BracePattern7TCContinuousReturnBracing,
        Chevron,
        ChevronBrace,
        Diagonal,
        ElevationalBottomChordBrace,
        ElevationalTopChordBrace,
        ElevationalWebBrace,
        FullBottomChordBrace,
        FullTopChordBrace,
        HorizontalStack,
        HorizontalWebBrace,
        L5L7BraceLWContinueBracing,
        LongitudinalRafterBrace,
        PWContConnection,
        Purlin,
        PurlinOutOfPlane,
        RafterTop2xDouble,
        ScabFlat,
        ScabVertical,
        ScarfSpliceLeft,
        ScarfSpliceRaked,
        ScarfSpliceRight,
        ShortWebBrace,
        TBrace,
        TCContinuousReturnBracing,
        TCVertLine,
        TReinforcingMember,
        Tbrace,
        TbraceForPurlin,
        TileBrace,
        TopChord,
        TopChordBrace,
        TopChordDiagonal,
        Vertical,
        WebBrace,
        WebBracing,
        WebInPlane,
        WebOutOfPlane
    }

    public enum CadLineMarkerStyle
    {
        None,
        Circle,
        ClosedArrow,
        ClosedFilledArrow,
        Dot,
        FilledArrow,
        OpenArrow,
        Tick
    }

    public enum CadTextAlignment
    {
        Bottom,
        Middle,
        MirroredFromMiddle,
        Top
    }

    public enum CadTextJustification
    {
        Left,
        Middle,
        MirroredFromLeft,
        Right
    }

    public enum ConnectorType
    {
        Bolt,
        Finger,
        Nail,
        Plate,
        Screw,
        ToothPlate,
        Washer
    }

    public enum CutMemberType
    {
        None,
        APWebDiagonal,
        APWebVertical,
        AlternateBottomChord,
        Anchor,
        ArchitecturalBend,
        Beam,
        BeamDiagonal,
        BeamStud,
        Bearing,
        Bloc,
        Blocking,
        Bottom,
        BottomChord,
        BottomChordGrib,
        BottomChordMVM,
        BottomChordSet,
        BottomChordStud,
        Ceiling,
        CentreJoist,
        Chord,
        ChordLower,
        ChordLowerOverBuiltUp,
        ChordUpper,
        ChordUpperOverBuiltUp,
        Closing,
        Collar,
        Column,
        Continuous,
        CornerJackDiagonal,
        CornerJackVertical,
        Diagonal,
        DoubleCornerJackDiagonal,
        DoubleCornerJackVertical,
        DropdownC,
        ElimPostMemBrace,
        EliminatorMemberBracing,
        ExtendedDiagonal,
        ExternalJack,
        ExternalLine,
        FlatVertical,
        Floor,
        GableVent,
        GablingStud,
        Hanger,
        HorizontalYCheckBrace,
        IStiffenerMemberBracing,
        IStiffenerMemberBracingType,
        InternalJack,
        Jack,
        JackOverBuiltUp,
        JoinerPlate,
        Joist,
        LTDiagonal,
        Lattice,
        LedgerboardLower,
        LoadBearingBend,
        MonoCeiling,
        MultiChord,
        Nogging,
        OpeningHeaderGabled,
        OpeningHeaderRaked,
        OtherChord,
        OtherWeb,
        Overhang,
        Oversize,
        PanelProfile,
        Plate,
        PosiBlockStrut,
        Rafter,
        Scab,
        ScabChordLower,
        ScabChordUpper,
        ScabYDiagonal,
        ScabYVertical,
        SideArchHeel,
        SimpleAnchor,
        Slider,
        SlopingChordCoveredEnd,
        Special,
        Special2,
        Special3,
        StackedMember,
        Standard,
        Strongback,
        Stub,
        StudAboveOpening,
        StudBelowOpening,
        Stump,
        Support,
        TStiffenerMemberBracing,
        Top,
        TopChord,
        TopChordGrib,
        TopChordMVM,
        TopChordStud,
        Undefined,
        Unknown,
        Unspecified,
        VariableAngleWeb,
        VerticalGabling,
        Verticals,
        Wall,
        WallFrameVent,
        Web,
        WebMVM,
        WebRev,
        WebStud,
        centerPiece,
        cmrBottomChord,
        cmrIStiffenerBrace,
        cmrNone,
        cmrOther,
        cmrStrongback,
        cmrTStiffenerBrace,
        cmrTopChord,
        pay,
        web,
        whole,
        NonStructural,
        Cut,
    }

    public enum ExtremeBearingPoint
    {
        Bottom,
        BottomCentreBottomCentre,
        BottomCentreBottomRight,
        BottomCentreNodeTopCentreNode,
        BottomChordExtremeBearing,
        BottomLeftBottomCentre,
        BottomLeftBottomLeft,
        BottomLeftTopRight,
        LeftMostExtremeBearing,
        Minimum,
        NodeTopCentreNodeTopCentre,
        RightMostExtremeBearing,
        TopCentreNodeBottomCentreNode,
        LeftTrussBearingEndToBottomChord,
        RightTrussBearingEndToBearing,
        RightTrussBearingEndToBottomChord
    }

    public enum JigRailPosition
    {
        None,
        Bottom,
        Top
    }

    public enum OutputMaterialType
    {
        Unknown,
        Metal,
        Posi,
        Steel,
        Timber,
        TrussMember,
    }

    public enum PenType
    {
        None,
        Border,
        Center,
        ChainDashPen,
        ChainDotPen,
        ChangedStyle,
        Cosmetic,
        Dash,
        DashPen,
        Dashed,
        Default,
        Divided,
        Dot,
        Dotted,
        HiddenPen,
        InvisiblePen,
        LongDashPen,
        NormalSolid,
        Null,
        SimpleDottedLine,
        SimpleSolid,
        Solid,
        SolidPen,
        Transparent,
        kDash,
        kSolid
    }

    public enum PlanFocus
    {
        Architectural,
        Bottom,
        Structural,
        Top,
        ProfilePlan,
        Plan,
    }

    public enum RigidityType
    {
        PinJointed
    }

    public enum TrussApplicationType
    {
        ConcreteFloorAttic,
        Piggyback,
        ProfilePlanView,
        Undefined,
        Floor
    }

    public enum WallMaterialType
    {
        C2Board,
        ConcreteMasonry,
        Steel,
        Timber
    }

    public enum TrussRotationStatus
    {
        None,
        RotateToAngle,
        RotateToFlatChord
    }

    public enum ReductionType
    {
        Unknown,
        Notch,
        Overlap,
        Subtract,
        Circular,
        Rectangular,
        Triangular,
    }

    /// <summary>Horizontal text positions, held in a uint alignment field.</summary>
    public static class PosHA
    {
        public const uint Left = 0;
        public const uint Center = 1;
        public const uint Right = 2;
    }

    /// <summary>Vertical text positions, held in a uint alignment field.</summary>
    public static class PosVA
    {
        public const uint Above = 0;
        public const uint Below = 1;
    }

    /// <summary>The member line a search asks for, passed as an int member type.</summary>
    public static class MemberLineType
    {
        public const int ClosestChord = 0;
        public const int Web = 1;
    }
}
