using System;
using System.Collections.Generic;
using System.Globalization;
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
        public IDictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public bool IsPopulated => Values.Count > 0;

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
