using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public interface IMemberExtra
    {
        IEnumerable<IBevel> End0BevelCuts { get; }
        BevelType End0BevelType { get; }
        IEnumerable<IBevel> End1BevelCuts { get; }
        BevelType End1BevelType { get; }
        double OverallLength { get; }
    }
}
