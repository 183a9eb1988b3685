using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The style overrides of a diagram style, one for each part (dimension or label) they apply to,
    /// kept in a setting as XML.
    /// </summary>
    public class DimensionStyleOverrides
    {
        private const string RootName = "StyleOverrides";

        public DimensionStyleOverrides()
        {
        }

        /// <summary>Reads the overrides from a setting's XML; an empty text gives none.</summary>
        public DimensionStyleOverrides(string styleOverridesXml)
        {
            if (string.IsNullOrWhiteSpace(styleOverridesXml)) return;
            foreach (XElement element in XElement.Parse(styleOverridesXml).Elements(DimensionStyleOverride.ElementName))
                StyleOverrides.Add(DimensionStyleOverride.FromXElement(element));
        }

        public IList<DimensionStyleOverride> StyleOverrides { get; } = new List<DimensionStyleOverride>();

        /// <summary>The override of the named part, where it sets at least one value.</summary>
        public bool TryGetPopulatedStyleOverride(string name, out DimensionStyleOverride styleOverride)
        {
            styleOverride = StyleOverrides.LastOrDefault(item => item.DimensionName == name);
            return styleOverride != null && styleOverride.IsPopulated();
        }

        /// <summary>
        /// These overrides over the merged ones: a value set here wins, the others come from the
        /// merged overrides of the same part.
        /// </summary>
        public DimensionStyleOverrides CreateMergedStyleOverrides(DimensionStyleOverrides baseOverrides)
        {
            var merged = new DimensionStyleOverrides(baseOverrides?.ToXml());
            foreach (DimensionStyleOverride styleOverride in StyleOverrides)
                merged.MergeInto(styleOverride);
            return merged;
        }

        /// <summary>The overrides of a hierarchy of settings, most general first, merged into one.</summary>
        public static DimensionStyleOverrides MergeStyleOverridesHierarchy(IEnumerable<string> styleOverridesXml)
        {
            var merged = new DimensionStyleOverrides();
            foreach (string xml in styleOverridesXml ?? Enumerable.Empty<string>())
                foreach (DimensionStyleOverride styleOverride in new DimensionStyleOverrides(xml).StyleOverrides)
                    merged.MergeInto(styleOverride);
            return merged;
        }

        public string ToXml()
        {
            return new XElement(RootName, StyleOverrides.Where(item => item.IsPopulated()).Select(item => item.ToXElement())).ToString(SaveOptions.DisableFormatting);
        }

        public override string ToString() => ToXml();

        private void MergeInto(DimensionStyleOverride styleOverride)
        {
            DimensionStyleOverride target = StyleOverrides.LastOrDefault(item => item.DimensionName == styleOverride.DimensionName);
            if (target == null)
            {
                target = new DimensionStyleOverride(styleOverride.DimensionName);
                StyleOverrides.Add(target);
            }
            foreach (KeyValuePair<string, string> value in styleOverride.Values)
                target.Values[value.Key] = value.Value;
        }
    }
}
