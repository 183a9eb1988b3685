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
        UniversalDim = 1 << 17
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
        RotatedHorizontalBoxed = 1 << 3
    }
}
