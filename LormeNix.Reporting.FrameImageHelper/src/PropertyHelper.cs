using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>
    /// Reads style overrides written as "Name=Value" pairs separated by semicolons, and gives the
    /// display names of enumeration values (the frame image text "Type_Value", else the value's name).
    /// </summary>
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
    
        /// <summary>The name the user knows the enumeration value by.</summary>
        public static string GetDisplayEnumValue<T>(T value) where T : struct
        {
            return GetDisplayEnumValue(typeof(T), value);
        }

        /// <summary>Each value of the enumeration (but those suppressed) with its display name, in the enumeration's order.</summary>
        public static NamedSelectFromValue[] GetDisplayEnumValues(Type enumType, IEnumerable<object> suppressedValues = null)
        {
            var suppressed = new HashSet<object>(suppressedValues ?? Enumerable.Empty<object>());
            return Enum.GetValues(enumType).Cast<object>().Distinct().Where(value => !suppressed.Contains(value))
                .Select(value => new NamedSelectFromValue(GetDisplayEnumValue(enumType, value), value)).ToArray();
        }

        private static string GetDisplayEnumValue(Type enumType, object value)
        {
            string name = Enum.GetName(enumType, value) ?? Convert.ToString(value);
            string key = enumType.Name + "_" + name;
            string text = FrameImageResourceHelper.GetResourceString(key);
            return string.IsNullOrEmpty(text) || text == key ? name : text;
        }
    }
}
