using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>The style overrides of a diagram style, by the name of the part they apply to.</summary>
    public class DimensionStyleOverrides
    {
        public IDictionary<string, DimensionStyleOverride> Overrides { get; } = new Dictionary<string, DimensionStyleOverride>();

        /// <summary>The override of the named part, where it sets at least one value.</summary>
        public bool TryGetPopulatedStyleOverride(string name, out DimensionStyleOverride styleOverride)
        {
            return Overrides.TryGetValue(name, out styleOverride) && styleOverride != null && styleOverride.IsPopulated;
        }
    }
}
