using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IAnalogMember
    {
        Vector2 EndPosition { get; }
        RigidityType EndRigid { get; }
        bool IsAccident { get; }
        int LeadId1 { get; }
        int LeadId2 { get; }
        Vector2 StartPosition { get; }
        RigidityType StartRigid { get; }
    }
}
