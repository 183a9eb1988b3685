using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPhysicalBearing
    {
        Rectangle Bounds { get; }
        BearingDrawStatus DrawStatus { get; }
        bool ExtraBearingDiagram { get; }
        bool IsBig { get; }
        int JointId { get; }
        double LedgeBaseW { get; }
        int MasterJointId { get; }
        double MaxDiameter { get; }
        BearingSide MemberSide { get; }
        int NumberFits { get; }
        double Size { get; }
        double SizeY { get; }
        BearingSymbol Symbol { get; }
        double SymbolOffset { get; }
        BearingType Type { get; }
    }
}
