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
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Bottom Bottom { get; }
        Colour Colour { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Left Left { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Material Material { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Right Right { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Text Text { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_TextSize TextSize { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Top Top { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAnnotation_Type Type { get; }
    }
}
