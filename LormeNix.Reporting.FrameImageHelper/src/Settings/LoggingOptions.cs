using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class LoggingOptions
    {
        public bool HasAnnotations { get; set; }
        public bool HasCadObjects { get; set; }
        public bool HasDimensionPoints { get; set; }
        public bool HasDimensions { get; set; }
        public bool HasFrame { get; set; }
        public bool HasLabels { get; set; }
        public bool IncludeMissingPoints { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVerbose { get; set; }
    }
}
