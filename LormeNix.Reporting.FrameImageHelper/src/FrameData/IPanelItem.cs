using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPanelItem
    {
        string ExternalLabel { get; }
        string InternalLabel { get; }
        double MaterialDepth { get; }
        double MaterialThick { get; }
        CutMemberType MemberType { get; }
        Vector2Collection OutlineXY { get; }
        Vector2Collection OutlineXZ { get; }
        Vector2Collection OutlineYZ { get; }
        WoodEngineType WoodEngine { get; }
    }
}
