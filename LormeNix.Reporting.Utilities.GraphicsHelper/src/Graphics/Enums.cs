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

    /// <summary>Text alignment flags held in a uint: one horizontal and one vertical value, combined with |.</summary>
    public static class TextAlign
    {
        public const uint Left = 0;
        public const uint Right = 2;
        public const uint Center = 6;
        public const uint Top = 0;
        public const uint Bottom = 8;
        public const uint Baseline = 24;
    }
}
