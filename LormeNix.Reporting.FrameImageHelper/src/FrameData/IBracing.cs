using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IBracing
    {
        double Angle { get; }
        Colour BraceColour { get; }
        double Depth { get; }
        string Description { get; }
        bool HasDefaultPurlin { get; }
        string Id { get; }
        bool IsRaked { get; }
        PenType PenStyle { get; }
        double PenThickness { get; }
        Vector2 RakeEnd { get; }
        Vector2 RakeStart { get; }
        Vector2 StartPoint { get; }
        BraceStyle Type { get; }
        double Width { get; }
    }
}
