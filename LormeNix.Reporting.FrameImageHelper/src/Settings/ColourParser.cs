using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageHelper.Settings
{
    /// <summary>
    /// Reads a colour definition: a named colour of the settings, a known colour name, "#RRGGBB",
    /// "#AARRGGBB" or "red,green,blue".
    /// </summary>
    public class ColourParser
    {
        private readonly IDictionary<string, Colour> _namedColours;

        public ColourParser(IDictionary<string, Colour> namedColours)
        {
            _namedColours = namedColours ?? new Dictionary<string, Colour>();
        }

        public bool TryParseColour(string definition, out Colour colour)
        {
            colour = default(Colour);
            if (string.IsNullOrWhiteSpace(definition)) return false;
            string text = definition.Trim();
            if (_namedColours.TryGetValue(text, out colour)) return true;
            if (text.StartsWith("#", StringComparison.Ordinal)
                && uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb)
                && (text.Length == 7 || text.Length == 9))
            {
                byte alpha = text.Length == 9 ? (byte)(argb >> 24) : (byte)255;
                colour = new Colour((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, alpha);
                return true;
            }
            string[] parts = text.Split(',');
            if (parts.Length == 3 && byte.TryParse(parts[0].Trim(), out byte red) && byte.TryParse(parts[1].Trim(), out byte green)
                && byte.TryParse(parts[2].Trim(), out byte blue))
            {
                colour = new Colour(red, green, blue);
                return true;
            }
            System.Drawing.Color known = System.Drawing.Color.FromName(text);
            if (!known.IsKnownColor) return false;
            colour = new Colour(known.R, known.G, known.B, known.A);
            return true;
        }
    }
}
