using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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

        /// <summary>A parser that knows the settings' named colours by their names.</summary>
        public ColourParser(IEnumerable<NamedColour> namedColours)
            : this((namedColours ?? new NamedColour[0]).GroupBy(colour => colour.Name, StringComparer.OrdinalIgnoreCase)
                  .ToDictionary(group => group.Key, group => group.Last().Definition, StringComparer.OrdinalIgnoreCase))
        {
        }

        /// <summary>The names of the named colours, in order.</summary>
        public ICollection<string> Colours => _namedColours.Keys.OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase).ToList();

        /// <summary>Whether the definition is a named colour or a colour value.</summary>
        public bool IsValidColourDefinition(string definition) => TryParseColour(definition, out _);

        /// <summary>Whether the definition is a colour value ("#RRGGBB", "#AARRGGBB", "r,g,b" or a known colour name).</summary>
        public static bool IsColourDefinition(string definition) => TryParseColourDefinition(definition, out _);

        /// <summary>Reads a colour value, with no named colours of the settings.</summary>
        public static bool TryParseColourDefinition(string definition, out Colour colour)
        {
            return new ColourParser((IDictionary<string, Colour>)null).TryParseColour(definition, out colour);
        }

        /// <summary>The colour as a definition that TryParseColourDefinition reads back ("#RRGGBB", or "#AARRGGBB" when not opaque).</summary>
        public static string ColourToString(Colour colour)
        {
            return colour.Alpha == 255
                ? string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", colour.Red, colour.Green, colour.Blue)
                : string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", colour.Alpha, colour.Red, colour.Green, colour.Blue);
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
