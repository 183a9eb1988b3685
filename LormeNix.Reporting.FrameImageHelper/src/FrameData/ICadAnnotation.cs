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
    public interface ICadAnnotation
    {
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Alignment Alignment { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Angle Angle { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_AutoFit AutoFit { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_BottomBorder BottomBorder { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_BottomMargin BottomMargin { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_FontName FontName { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Height Height { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_InsertionPoint InsertionPoint { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_IsBold IsBold { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_IsItalic IsItalic { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_IsStrikeout IsStrikeout { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_IsUnderline IsUnderline { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Justification Justification { get; }
        IList<ICadLeaderLine> LeaderLines { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_LeftBorder LeftBorder { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_LeftMargin LeftMargin { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Length Length { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_RightBorder RightBorder { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_RightMargin RightMargin { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Style Style { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_Text Text { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_TextColour TextColour { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_TextSize TextSize { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_TopBorder TopBorder { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_TopMargin TopMargin { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.ICadAnnotation_WrapText WrapText { get; }
    }
}
