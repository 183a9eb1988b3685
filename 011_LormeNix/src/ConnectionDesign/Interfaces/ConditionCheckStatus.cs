/*
 * Lists the kinds of condition check a connection can be tested against. No values are assigned,
 * so members count up from zero in declaration order, and inserting one shifts every later value.
 */
using System;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public enum ConditionCheckStatus
    {
        Depth,
        Thickness,
        Slope,
        Guage,
        Skew,
        Span,
        SpanPly,
        SupportedCount,
        StrapLength,
        MinimumOffsetToMemberEnd,
        VerticalWebWidth,
        VerticalWebHeight,
        BottomChordDepth,
        TopMountFlangeLength,
        ConstructDepth,
        SupportingFaceArea,
        TopMountConstructGeometryCheck,
        ConstructApplicationType,
        BearingArea,
        BottomChordThickness,
        Dimension,
        LateralBearingTabLength,
        Offset,
        VerticalSegment,
        WebThickness,
    }
}
