// The Settings enumerations of the frame images, with the values their callers name.
using System;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public enum CollarHeight
    {
        Ceiling,
        Ridge,
        Roof,
        RoofApex
    }

    public enum GableWallPoint
    {
        All,
        ApexRef,
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    }

    public enum JointPoint
    {
        BaseCentre,
        Bottom,
        BottomOfVertical,
        BottomOrTopChord,
        BottomOrTopChordOpposite,
        CenterOfPlate,
        Centre,
        Centreline,
        Centroid,
        Destination,
        ExplicitReference,
        Exterior,
        ExteriorConnection,
        Heel,
        Interior,
        InteriorConnection,
        Intersection,
        JackEnd,
        JackStart,
        LeftAtVertical,
        LeftCL,
        LeftOrBottom,
        MaximumPoint,
        Mid,
        MinimumPoint,
        OriginalBase,
        RightAtVertical,
        RightOrTop,
        SettingOut,
        Sloped,
        StandardCentre,
        StandardLeft,
        StandardRight,
        Start,
        Top,
        TopOfVertical,
        Underside,
        UpperCL,
        chord_left,
        chord_right,
        outline
    }

    public enum PanelPoint
    {
        Left,
        both,
        bottommost,
        centre,
        leftmost,
        rightmost,
        topmost
    }

    public enum PlanPointFocus
    {
        Architectural,
        Structural
    }

    public enum ProfilePoint
    {
        Both,
        Exterior,
        Interior,
        Pitch
    }

    public enum RoomWidthPoints
    {
        ShowRoomSpan,
        ShowTopChord,
        ShowTopChordAndPlates,
        ShowUsefulFloorSpace
    }

    public enum TrussPoint
    {
        AllStartsOfBottomChord,
        Apex,
        Bottom,
        BottomChordBearing,
        BottomChordLeftHeelSpot,
        BottomChordLeftSpot,
        BottomChordNearLeftHeelSpot,
        BottomChordNearRightHeelSpot,
        BottomChordRightHeelSpot,
        BottomChordRightSpot,
        BottomEnd,
        BottomFixedHangerPoints,
        BottomLeftFixedHangerPoint,
        BottomLeftMost,
        BottomRightFixedHangerPoint,
        Bottomchord,
        Centre,
        CutlineExtremities0,
        CutlineExtremities1,
        CutlineExtremities2,
        CutlineExtremities3,
        CutlineExtremities4,
        EndOfBottomChord,
        FakeHipEndLeft,
        FakeHipEndLeftWhen21and22Requested,
        FakeHipEndLeftWhen23and24Requested,
        FakeHipEndRight,
        FakeHipEndRightWhen21and22Requested,
        FakeHipEndRightWhen23and24Requested,
        FakeJoint,
        FloorPoint,
        HeelCentre,
        HeelEnd,
        HeelExternalEnd,
        HeelLowest,
        HeelPoint,
        HeelStart,
        HighestTopChordPoint,
        IdentifiesBottomChord,
        IdentifiesBottomChordLeft,
        IdentifiesBottomChordRight,
        IdentifiesCompressorBottom,
        IdentifiesCompressorTop,
        IdentifiesElevatedTopChord,
        IdentifiesFakeVerticalPoint0,
        IdentifiesFakeVerticalPoint1,
        IdentifiesLeftDiagonalChord,
        IdentifiesLeftDiagonalChordExtremity,
        IdentifiesLeftDiagonalChordWithAngle,
        IdentifiesPitchSecondPeakBottom,
        IdentifiesPitchSecondPeakTop,
        IdentifiesPitchThirdPeakBottom,
        IdentifiesPitchTop,
        IdentifiesStrongBackBottom,
        IdentifiesStrongBackBottomMidpoint,
        IdentifiesStrongBackTop,
        IdentifiesStrongBackTopLeft,
        IdentifiesStrongBackTopMidpoint,
        IdentifiesStrongBackTopRight,
        IdentifiesTopChord,
        IdentifiesTopChordLeft,
        IdentifiesTopChordRight,
        IdentifiesTopLeftChord,
        IdentifiesUnderTopChordHorizontal,
        IdentifiesUnderTopChordHorizontalLine,
        IdentifiesUnderTopChordHorizontalLineEnd,
        IdentifiesUnderTopChordHorizontalLineMidpoint,
        IdentifiesUnderTopChordHorizontalMidpoint,
        IdentifiesUnelevatedTopChord,
        Left,
        LeftEnd,
        LeftHeelIntersection,
        LeftHeelSpot,
        LeftLowerInside,
        LeftLowerOutside,
        LeftMemberStart,
        LeftRightEnd,
        LeftRightStart,
        LeftTipPoint,
        LoadBearingEnd,
        LoadBearingStart,
        LongestPointOfFloor,
        LowLeft,
        LowRight,
        LowerApex,
        LowerRight,
        LowestBottomChordPoint,
        LowestLeftWallPoint,
        LowestRightWallPoint,
        MaximumConstraintBottomPoint,
        MaximumConstraintPoints,
        MaximumConstraintTopPoint,
        MinimumConstraintPoints,
        MinmumConstraintTBottomPoint,
        MinmumConstraintTopPoint,
        PitchPeaks,
        PitchPointLeftBottom,
        PitchPointLeftTop,
        PitchPointRightBottom,
        PitchPointRightTop,
        PlanOuterLeft,
        PlanOuterRight,
        RafterLeftMiddle,
        Right,
        RightEnd,
        RightHeelIntersection,
        RightHeelSpot,
        RightLowerInside,
        RightLowerOutside,
        RightMemberEnd,
        StartOfBottomChord,
        StuddedHeels,
        StuddedPeaks,
        Top,
        TopBottomEnd,
        TopBottomStart,
        TopChordApex,
        TopChordLeftHeelSpot,
        TopChordLeftSpot,
        TopChordRightHeelSpot,
        TopChordRightSpot,
        TopEnd,
        TopFixedHangerPoints,
        TopLeft,
        TopLeftFixedHangerPoint,
        TopLeftMost,
        TopLeftPanelPoint,
        TopOutsideApex,
        TopRightMost
    }

    public enum ObjectPoint
    {
        None,
        AlternatingHorizontal,
        AlternatingVertical,
        Apex,
        Bottom,
        BottomExtents,
        BottomLeft,
        BottomLeft3D,
        BottomRight,
        BottomRightCorner,
        Centre,
        DefinitivePoint,
        End,
        ExtraBottomRightCorner,
        Left,
        Outer,
        Right,
        Start,
        Top,
        TopLeft,
        TopLeftCorner,
        TopRight,
        TopRight3D,
        TopRightCorner,
        Unspecified
    }

    public enum NotchPoint
    {
        Bottom,
        RightNotchPoint,
        Top
    }

    public enum PosiPoints
    {
        Leftmost,
        Rightmost,
        Wall
    }

    public enum MemberEndPoints
    {
        Both,
        BottomChordStarts,
        ByMemberType,
        LowerCentroids,
        LowerLeft,
        One,
        OneHighest,
        OneLowest,
        OneTopOnlyBlengAndMTek,
        OuterBoth,
        OuterEnds,
        OuterLeft,
        OuterUpperLeft,
        SouthEastNorthWest,
        UpperLeft
    }

    public enum SideFilter
    {
        NoFilter,
        Both,
        Bottom,
        Left,
        LeftSide,
        NorthSide,
        Right,
        RightSide,
        SoutSide
    }

    public enum JointType
    {
        Any,
        Apex,
        Bearing,
        BentSplice,
        Collar,
        Cripple,
        End,
        EndVertical,
        FieldSplice,
        Haunch,
        HorizontalTopChord,
        HorizontalWeb,
        HorizontalWebEnd,
        MultiWeb,
        Nib,
        Saheel,
        SingleWeb,
        Splice,
        StackSplice,
        TopBottom,
        USP,
        USPEnd,
        USPEndVertical,
        USPMultiWeb,
        USPSingleWeb,
        USPVertical,
        VerticalWeb,
        Wall,
        WebWeb
    }

    public enum JoinerPlatePoint
    {
        Left_BearingTop,
        Left_Bottom,
        Left_Left,
        Left_Right,
        Left_Top,
        Right_BearingTop,
        Right_Bottom,
        Right_Left,
        Right_Right,
        Right_Top
    }

    public enum FrameSide
    {
        AtticLeft,
        AtticRight,
        Left,
        LeftSide,
        Nearest,
        Right
    }

    public enum RoomHeightPoints
    {
        AtticRoom_PlateToCeiling,
        Bottom,
        Ceiling,
        Highest,
        Interior,
        Lowest,
        Stability,
        Top
    }

    public enum AtticPoint
    {
        None,
        AtticRoofL,
        AtticRoofPeakLeft,
        AtticRoofPeakRight,
        BeamsLeft,
        BeamsRight,
        Bracing,
        BracingBracingRoofTopLeft,
        BracingBracingRoofTopRight,
        CathedralHelperCTopWallPlateBottom,
        CathedralHelperCTopWallPlateTop,
        CathedralHelperCTopWallPlateTopMid,
        CollarBottom,
        CollarMiddle,
        CollarTop,
        Floor,
        FloorLeft,
        FloorMiddle,
        FloorRight,
        LeftSlopeBottom,
        LeftSlopeMiddle,
        LeftSlopeTop,
        LeftWallBottom,
        LeftWallMiddle,
        LeftWallTop,
        ObjectLength,
        Ridge,
        RightSlopeBottom,
        RightSlopeMiddle,
        RightSlopeTop,
        RightWallBottom,
        RightWallMiddle,
        RightWallTop,
        Start,
        Wall
    }

    /// <summary>Mid-text switches of a dimension point.</summary>
    public static class ToggleMidText
    {
        public const int None = 0;
        public const int On = 2;
        public const int Off = 3;
    }
}
