using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IMemberMaterial
    {
        double Depth { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IMemberMaterial_Grade Grade { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IMemberMaterial_Species Species { get; }
        double Width { get; }
    }
}
