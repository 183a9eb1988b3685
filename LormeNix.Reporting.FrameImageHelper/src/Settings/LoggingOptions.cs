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

        /// <summary>The file the renderer writes its log to.</summary>
        public string LogFilePath { get; set; }

        /// <summary>Whether entries are added to the file rather than replacing it.</summary>
        public bool AppendEntries { get; set; }

        public LoggingOptions Clone() => (LoggingOptions)MemberwiseClone();
    }
}
