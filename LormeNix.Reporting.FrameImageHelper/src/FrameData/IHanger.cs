using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IHanger
    {
        string Fixing { get; }
        Colour HangerColour { get; }
        string Id { get; }
        bool IsTop { get; }
        int JointId { get; }
        Vector2 Location { get; }
        int Quantity { get; }
    }
}
