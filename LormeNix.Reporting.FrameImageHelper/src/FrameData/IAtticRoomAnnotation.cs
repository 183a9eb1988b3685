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
        LineSegment2 Collar { get; }
        Colour Colour { get; }
        LineSegment2 Floor { get; }
        LineSegment2 LeftSlope { get; }
        LineSegment2 LeftWall { get; }
        LineSegment2 RightSlope { get; }
        LineSegment2 RightWall { get; }
        string Text { get; }
        double TextSize { get; }
        AnnotationType Type { get; }
    }
}
