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
        CadTextAlignment Alignment { get; }
        double Angle { get; }
        bool AutoFit { get; }
        bool BottomBorder { get; }
        double BottomMargin { get; }
        string FontName { get; }
        double Height { get; }
        Vector2 InsertionPoint { get; }
        bool IsBold { get; }
        bool IsItalic { get; }
        bool IsStrikeout { get; }
        bool IsUnderline { get; }
        CadTextJustification Justification { get; }
        IList<ICadLeaderLine> LeaderLines { get; }
        bool LeftBorder { get; }
        double LeftMargin { get; }
        double Length { get; }
        bool RightBorder { get; }
        double RightMargin { get; }
        ICadStyle Style { get; }
        string Text { get; }
        string TextColour { get; }
        double TextSize { get; }
        bool TopBorder { get; }
        double TopMargin { get; }
        bool WrapText { get; }
    }
}
