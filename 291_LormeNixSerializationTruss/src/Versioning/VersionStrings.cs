/*
 * Converts between TrussDataVersion values and the version strings stored with truss data, in both
 * directions. The map holds only the Current entry, so each lookup succeeds only for Current or
 * its one string. Anything else throws ArgumentException naming the bad parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Serialization.Truss.Versioning
{
    public static class VersionStrings
    {
        internal static readonly Dictionary<TrussDataVersion, string> VersionStringMap = new Dictionary<TrussDataVersion, string>()
        {
            { TrussDataVersion.Current, "2620" }
        };
        /// <summary>
        /// Reads through GetVersionString each time, so it throws if Current is ever removed from
        /// the map.
        /// </summary>
        public static string CurrentVersionString => GetVersionString(TrussDataVersion.Current);

        public static string GetVersionString(TrussDataVersion version)
        {
            if (VersionStringMap.ContainsKey(version))
            {
                return VersionStringMap[version];
            }
            else
            {
                throw new ArgumentException("This version is not supported.", "version");
            }
        }

        public static TrussDataVersion GetVersionFromString(string versionString)
        {
            if (VersionStringMap.ContainsValue(versionString))
            {
                // This reverse lookup scans the values, once in ContainsValue and again in First.
                // If two versions shared a string, the first matching entry in enumeration order
                // would be returned.
                return VersionStringMap.First(x => x.Value == versionString).Key;
            }
            else
            {
                throw new ArgumentException("This version string is not supported.", "versionString");
            }
        }
    }
}
