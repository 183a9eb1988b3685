using System;
using System.Globalization;
using System.Linq;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Sizes written as a number and an optional unit of length, as a report size is ("2.5mm",
    /// "10pt", "1in").
    /// </summary>
    public static class SizeHelper
    {
        private static readonly string[] _units = { string.Empty, "mm", "cm", "in", "pt", "pc" };

        /// <summary>
        /// Reads the number, in the given culture, and the unit after it; false when the number
        /// cannot be read or the unit is not one of mm, cm, in, pt and pc.
        /// </summary>
        public static bool TryParseSize(CultureInfo culture, string text, out double value, out string unit)
        {
            value = 0.0;
            unit = string.Empty;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            string trimmed = text.Trim();
            int unitStart = trimmed.Length;
            while (unitStart > 0 && char.IsLetter(trimmed[unitStart - 1]))
                unitStart--;
            string candidateUnit = trimmed.Substring(unitStart).ToLowerInvariant();
            if (!_units.Contains(candidateUnit)
                || !double.TryParse(trimmed.Substring(0, unitStart).Trim(), NumberStyles.Float, culture, out value))
            {
                value = 0.0;
                return false;
            }
            unit = candidateUnit;
            return true;
        }
    
        /// <summary>Whether the text is a size in the culture.</summary>
        public static bool IsValidSize(CultureInfo culture, string text) => TryParseSize(culture, text, out _, out _);

        /// <summary>The size written in one culture, written in another (a text that is no size is returned as it is).</summary>
        public static string ConvertCultures(CultureInfo from, CultureInfo to, string text)
        {
            if (!TryParseSize(from, text, out double value, out string unit)) return text;
            return value.ToString(to) + unit;
        }
    }
}
