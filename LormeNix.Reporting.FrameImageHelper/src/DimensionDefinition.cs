using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>A dimension's definition: its name and the points it measures between.</summary>
    public class DimensionDefinition
    {
        public string DisplayName { get; set; }
        public IList<DimensionPointStyle> Points { get; set; } = new List<DimensionPointStyle>();
    }
}
