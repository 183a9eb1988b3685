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
    public interface IPlateQCData
    {
        double FabricationTolerance { get; }
        double JointStressIndex { get; }
        double MaximumRotationAngle { get; }
        IList<IMemberDefect> MemberDefects { get; }
        int MessageCode { get; }
        double MinimumRotationAngle { get; }
        Vector2Collection MisplacementPolygon0 { get; }
        Vector2Collection MisplacementPolygon20 { get; }
    }
}
