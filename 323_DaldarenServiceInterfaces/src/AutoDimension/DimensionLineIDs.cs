using System;

// The dimensions' lines (display switches) that part 196 draws and registers: written from its
// callers, with only the lines they name.
namespace Daldaren.ServiceInterfaces.AutoDimension
{
    /// <summary>
    /// The lines of a dimension (family Dimension): one bit each.
    /// </summary>
    [Flags]
    public enum DimensionLineID
    {
        DefaultDimensionInches = 1 << 0,
        DefaultDimensionMetric = 1 << 1,
        TempDimensionInches = 1 << 2,
        TempDimensionMetric = 1 << 3,
        DeckDimensionInches = 1 << 4,
        DeckDimensionMetric = 1 << 5,
        DimensionChainedInner = 1 << 6,
        DimensionChainedInnerMetric = 1 << 7,
        DimensionChainedOuter = 1 << 8,
        DimensionChainedOuterMetric = 1 << 9,
        DimensionChainedOuterCenterLine = 1 << 10,
        DimensionChainedOuterCenterLineMetric = 1 << 11,
        DefaultChalkLine = 1 << 12,
        ChalkLine = 1 << 13,
        Accumulative = 1 << 14,
        // Part 204: a wall's back edge dimension, and a universal dimension member's lines and
        // its text.
        BackEdge = 1 << 15,
        TnLines = 1 << 16,
        UniversalDim = 1 << 17,
        // Part 186: the truss display's grab bar, web angle, overhang and chord pitch dimensions,
        // and the wall elevation's text-only, obstruction and opening size dimension switches.
        TopLeftGrabBarExtLine = 1 << 18,
        TopLeftGrabBarLengthLine = 1 << 19,
        BRRightWebTopFirstTopAngleArea = 1 << 20,
        BRRightWebTopFirstTopAngle = 1 << 21,
        LeftOverhang = 1 << 22,
        RightOverhang = 1 << 23,
        BottomChordPitch = 1 << 24,
        DimensionTextOnlySwitch = 1 << 25,
        ObstructionDimensionSwitch = 1 << 26,
        OpeningSizeDimensionSwitch = 1 << 27
    }

    /// <summary>
    /// The lines of a truss's automatic dimensions (family AutoDimension): one bit each.
    /// </summary>
    [Flags]
    public enum TrussDimensionLineID
    {
        RotatedVertical = 1 << 0,
        RotatedVerticalBoxed = 1 << 1,
        RotatedVerticalTriangularBoxed = 1 << 2,
        RotatedHorizontalBoxed = 1 << 3,
        // Part 186's truss display: the labels of a truss's automatic dimensions.
        TEDTotalRightAutoLabel = 1 << 4,
        RightBottomLabel = 1 << 5,
        RightOverallLabel = 1 << 6,
        RightTopLabel = 1 << 7,
        RightDupTopLabel = 1 << 8,
        RightDupBottomLabel = 1 << 9,
        RightTopBelowDupContentLabel = 1 << 10,
        RightDupOverallLabel = 1 << 11,
        RightPanelLengthLabel = 1 << 12,
        BRRightOverallLabel = 1 << 13,
        LeftOverallBottomLabel = 1 << 14,
        LeftBotAutoLabel = 1 << 15,
        LeftOverAllLabel = 1 << 16,
        LeftTopAutoLabel = 1 << 17,
        UPLeftOverAllLabel = 1 << 18,
        UPLeftDupOverAllLabel = 1 << 19,
        UPLeftTopAutoLabel = 1 << 20,
        LeftBotBelowDupAutoLabel = 1 << 21,
        LeftDupOverAllLabel = 1 << 22,
        TopLeftBot = 1 << 23,
        TopLeftMid = 1 << 24
    }
}
