using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IPlate
    {
        string Description { get; }
        Vector2Collection HighestCsiLinePoints { get; }
        bool IsFlatJoint { get; }
        bool IsStructural { get; }
        int JointId { get; }
        string Name { get; }
        Vector2Collection OffsetPoints { get; }
        int PlateJoint { get; }
        Vector2 PlateReference { get; }
        Vector2Collection Points { get; }
        string Type { get; }
    }
}
