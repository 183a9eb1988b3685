using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface ISheathing
    {
        double Depth { get; }
        string ExternalLabel { get; }
        string InternalLabel { get; }
        bool IsFullSheet { get; }
        string MaterialDescription { get; }
        string MaterialName { get; }
        SheathingOrientation Orientation { get; }
        Vector2Collection Points { get; }
        double ZOffset { get; }
    }
}
