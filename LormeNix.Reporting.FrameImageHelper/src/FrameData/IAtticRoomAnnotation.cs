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
    public interface IAtticRoomAnnotation
    {
        Vector2 CentrePoint { get; }
        Vector2 Collar { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAtticRoomAnnotation_Colour Colour { get; }
        Vector2 Floor { get; }
        Vector2 LeftSlope { get; }
        Vector2 LeftWall { get; }
        Vector2 RightSlope { get; }
        Vector2 RightWall { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAtticRoomAnnotation_Text Text { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAtticRoomAnnotation_TextSize TextSize { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IAtticRoomAnnotation_Type Type { get; }
    }
}
