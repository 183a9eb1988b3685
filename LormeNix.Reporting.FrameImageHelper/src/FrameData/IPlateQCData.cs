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
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPlateQCData_FabricationTolerance FabricationTolerance { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPlateQCData_JointStressIndex JointStressIndex { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPlateQCData_MaximumRotationAngle MaximumRotationAngle { get; }
        IList<IMemberDefect> MemberDefects { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPlateQCData_MessageCode MessageCode { get; }
        global::LormeNix.Reporting.FrameImageHelper.PendingTypes.IPlateQCData_MinimumRotationAngle MinimumRotationAngle { get; }
        Vector2Collection MisplacementPolygon0 { get; }
        Vector2Collection MisplacementPolygon20 { get; }
    }
}
