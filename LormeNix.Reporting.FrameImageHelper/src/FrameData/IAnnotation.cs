using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IAnnotation
    {
        double Bottom { get; }
        Colour Colour { get; }
        double Left { get; }
        WallMaterialType Material { get; }
        double Right { get; }
        string Text { get; }
        double TextSize { get; }
        double Top { get; }
        AnnotationType Type { get; }
    }
}
