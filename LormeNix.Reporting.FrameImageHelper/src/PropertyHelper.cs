using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageHelper.Enumerations
{
    /// <summary>Reads style overrides written as "Name=Value" pairs separated by semicolons.</summary>
    public static class PropertyHelper
    {
        /// <summary>
        /// The pairs of the text in order (a name may repeat); false when a non-empty entry has no
        /// '=' or no name. Empty text gives no pairs.
        /// </summary>
        public static bool TryParsePropertiesString(string text, out List<KeyValuePair<string, string>> properties)
        {
            properties = new List<KeyValuePair<string, string>>();
            if (string.IsNullOrWhiteSpace(text)) return true;
            foreach (string entry in text.Split(';'))
            {
                if (entry.Trim().Length == 0) continue;
                int split = entry.IndexOf('=');
                if (split <= 0 || entry.Substring(0, split).Trim().Length == 0) return false;
                properties.Add(new KeyValuePair<string, string>(entry.Substring(0, split).Trim(), entry.Substring(split + 1).Trim()));
            }
            return true;
        }
    }
}
