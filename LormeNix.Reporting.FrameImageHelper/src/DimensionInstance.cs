using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class DimensionInstance
    {
        public DimensionDefinition Definition { get; set; } = new DimensionDefinition();
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public Guid Id { get; set; }
        public CascadingPropertySet Properties { get; set; } = new CascadingPropertySet();
        public DimensionStyleOverride StyleOverride { get; set; }
    }
}
