using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    public class DimensionSet
    {
        public IList<DimensionInstance> Dimensions { get; set; }
        public IList<Guid> DimensionsToRemove { get; set; }
        public DimensionSetType SetType { get; set; }
        public TrussApplicationType TrussApplication { get; set; }
        public int TrussPartId { get; set; }
        public string TrussType { get; set; }
    }
}
