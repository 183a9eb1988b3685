using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IJackVariant
    {
        Vector2Collection BottomPoints { get; }
        bool IsBottomValid { get; }
        bool IsTopValid { get; }
        string Name { get; }
        int Quantity { get; }
        Vector2Collection TopPoints { get; }
    }
}
