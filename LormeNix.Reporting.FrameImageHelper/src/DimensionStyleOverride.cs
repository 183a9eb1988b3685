using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// The style values that a part of the diagram overrides (font, colours, sizes), held as
    /// invariant text by name. Each TryGet reads a value only where it is set and parses.
    /// </summary>
    public class DimensionStyleOverride
    {
        internal const string ElementName = "StyleOverride";

        public DimensionStyleOverride()
        {
        }

        /// <summary>An override of the named part (dimension or label) that sets nothing yet.</summary>
        public DimensionStyleOverride(string dimensionName)
        {
            DimensionName = dimensionName;
        }

        /// <summary>The part the override applies to.</summary>
        public string DimensionName { get; set; }

        public IDictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>Sizes, as invariant-culture size texts ("2mm"); null where not overridden.</summary>
        public string Offset { get => Get(nameof(Offset)); set => Set(nameof(Offset), value); }

        public string TextDistance { get => Get(nameof(TextDistance)); set => Set(nameof(TextDistance), value); }

        public string Height { get => Get(nameof(Height)); set => Set(nameof(Height), value); }

        public string Width { get => Get(nameof(Width)); set => Set(nameof(Width), value); }

        public string FontSize { get => Get(nameof(FontSize)); set => Set(nameof(FontSize), value); }

        public string LineThickness { get => Get(nameof(LineThickness)); set => Set(nameof(LineThickness), value); }

        public string FontName { get => Get(nameof(FontName)); set => Set(nameof(FontName), value); }

        /// <summary>Colours, as colour definitions (a colour name, "#RRGGBB" or "r,g,b").</summary>
        public string TextColour { get => Get(nameof(TextColour)); set => Set(nameof(TextColour), value); }

        public string BoxColour { get => Get(nameof(BoxColour)); set => Set(nameof(BoxColour), value); }

        public string LineColour { get => Get(nameof(LineColour)); set => Set(nameof(LineColour), value); }

        public TextStyle? TextStyle { get => GetEnum<TextStyle>(nameof(TextStyle)); set => Set(nameof(TextStyle), value?.ToString()); }

        public TextOrientation? TextOrientation { get => GetEnum<TextOrientation>(nameof(TextOrientation)); set => Set(nameof(TextOrientation), value?.ToString()); }

        public int? FontWeight
        {
            get => int.TryParse(Get(nameof(FontWeight)), NumberStyles.Integer, CultureInfo.InvariantCulture, out int weight) ? weight : (int?)null;
            set => Set(nameof(FontWeight), value?.ToString(CultureInfo.InvariantCulture));
        }

        public bool? ShowBox { get => GetBool(nameof(ShowBox)); set => Set(nameof(ShowBox), value?.ToString(CultureInfo.InvariantCulture)); }

        public bool? IsOpaque { get => GetBool(nameof(IsOpaque)); set => Set(nameof(IsOpaque), value?.ToString(CultureInfo.InvariantCulture)); }

        public bool IsPopulated() => Values.Count > 0;

        public bool TryGetStringProperty(string name, out string value) => Values.TryGetValue(name, out value);

        public bool TryGetBoolProperty(string name, out bool value)
        {
            value = false;
            return Values.TryGetValue(name, out string text) && bool.TryParse(text, out value);
        }

        public bool TryGetDoubleProperty(string name, out double value)
        {
            value = 0.0;
            return Values.TryGetValue(name, out string text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>A size in metres, as stored (no scaling is applied).</summary>
        public bool TryGetSizeProperty(string name, out double value) => TryGetDoubleProperty(name, out value);

        public bool TryGetEnumProperty<T>(string name, ref T value) where T : struct
        {
            if (Values.TryGetValue(name, out string text) && Enum.TryParse(text, true, out T parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }

        public bool TryGetColourProperty(string name, ColourParser colours, ref Colour value)
        {
            if (Values.TryGetValue(name, out string text) && colours.TryParseColour(text, out Colour parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }
    
        private string Get(string name) => Values.TryGetValue(name, out string value) ? value : null;

        private void Set(string name, string value)
        {
            if (string.IsNullOrEmpty(value)) Values.Remove(name);
            else Values[name] = value;
        }

        private bool? GetBool(string name) => bool.TryParse(Get(name), out bool value) ? value : (bool?)null;

        private T? GetEnum<T>(string name) where T : struct => Enum.TryParse(Get(name), true, out T value) ? value : (T?)null;

        internal XElement ToXElement()
        {
            return new XElement(ElementName, new XAttribute("Name", DimensionName ?? string.Empty),
                System.Linq.Enumerable.Select(Values, value => new XElement(value.Key, value.Value)));
        }

        internal static DimensionStyleOverride FromXElement(XElement element)
        {
            var styleOverride = new DimensionStyleOverride((string)element.Attribute("Name"));
            foreach (XElement value in element.Elements())
                styleOverride.Values[value.Name.LocalName] = value.Value;
            return styleOverride;
        }
    }

    /// <summary>The colour and enumeration overrides read into an out argument, for callers that pass one.</summary>
    public static class DimensionStyleOverrideExtensions
    {
        public static bool TryGetColourProperty(this DimensionStyleOverride styleOverride, string name, ColourParser colours, out Colour value)
        {
            value = default(Colour);
            return styleOverride.TryGetColourProperty(name, colours, ref value);
        }

        public static bool TryGetEnumProperty<T>(this DimensionStyleOverride styleOverride, string name, out T value) where T : struct
        {
            value = default(T);
            return styleOverride.TryGetEnumProperty(name, ref value);
        }
    }
}
