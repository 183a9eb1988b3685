using System;
using System.Collections;

namespace Daldaren.UI
{
    /// <summary>
    /// Names for new, renamed and copied search-and-view items (filters, custom groups, dockable
    /// views) that differ from the names already in their container, compared ignoring case.
    /// </summary>
    internal static class UniqueNameHelper
    {
        /// <summary>
        /// The name itself when no existing name matches it, else the name followed by the first
        /// free number from 2: "Filter", "Filter (2)", "Filter (3)", ...
        /// </summary>
        internal static string MakeUniqueNewName(string name, ArrayList existingNames)
        {
            if (!Contains(existingNames, name))
                return name;
            return NumberedName(name, existingNames);
        }

        /// <summary>
        /// The name of a copy: "Filter - Copy", else with the first free number from 2,
        /// "Filter - Copy (2)", ...
        /// </summary>
        internal static string MakeUniqueCopyName(string name, ArrayList existingNames)
        {
            return MakeUniqueNewName(name + " - Copy", existingNames);
        }

        private static string NumberedName(string name, ArrayList existingNames)
        {
            for (int number = 2; ; number++)
            {
                string candidate = name + " (" + number + ")";
                if (!Contains(existingNames, candidate))
                    return candidate;
            }
        }

        private static bool Contains(ArrayList names, string name)
        {
            if (names == null)
                return false;
            foreach (object existing in names)
            {
                if (string.Equals(existing as string ?? existing?.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
