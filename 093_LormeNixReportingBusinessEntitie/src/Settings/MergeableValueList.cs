using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The values that a mergeable setting takes over from the less specific settings.
    /// </summary>
    internal static class MergeableValueList
    {
        /// <summary>The given merged values, then the value, each once.</summary>
        internal static List<string> Combine(IEnumerable<string> mergeableValues, string value)
        {
            var combined = new List<string>();
            foreach (string merged in mergeableValues ?? new string[0])
            {
                if (!combined.Contains(merged))
                    combined.Add(merged);
            }
            if (value != null && !combined.Contains(value))
                combined.Add(value);
            return combined;
        }
    }
}
