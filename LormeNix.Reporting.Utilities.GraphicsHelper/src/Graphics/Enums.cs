// The Graphics enumerations of the frame images, with the values their callers name.
using System;

namespace LormeNix.Reporting.Utilities.GraphicsHelper.Graphics
{
    /// <summary>The ends of a line: flat unless a caller asks for round ones.</summary>
    public enum PenEndCap
    {
        Flat,
        Round
    }

    /// <summary>The joins of a polyline: mitred unless a caller asks for round ones.</summary>
    public enum PenJoinCap
    {
        Miter,
        Round
    }

    [Flags]
    public enum TextAlign
    {
        Baseline = 1,
        Bottom = 2,
        Center = 4,
        Left = 8,
        Right = 16
    }
}
