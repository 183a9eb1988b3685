using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPlywood
    {
        string Description { get; }
        bool IsParallel { get; }
        Rectangle Rectangle { get; }
        BoardSide Side { get; }
        string SideString { get; }
        double Width { get; }
    }
}
