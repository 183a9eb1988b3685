// Enumerations of the geometry helpers, with the values the frame image renderer names.
using System;

namespace LormeNix.Reporting.Utilities.MathHelper
{

    [Flags]
    public enum TextAlignment
    {
        BaseLine = 1,
        Bottom = 2,
        Center = 4,
        HorizontalCenter = 8,
        HorizontalLeft = 16,
        HorizontalRight = 32,
        Justify = 64,
        Left = 128,
        Middle = 256,
        Right = 512,
        TextBottom = 1024,
        TextCenter = 2048,
        TextTop = 4096,
        Top = 8192,
        VerticalCenter = 16384
    }

    public enum PriorityCategory
    {
        HorizontalDimension
    }
}
