using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// Hands out names that are unique among all names this generator has given, so that the
    /// objects of several report blocks can live in one report. A free name is given as it is;
    /// a taken one gets the lowest number that frees it ("Table", "Table1", "Table2").
    /// </summary>
    public class NameGenerator
    {
        private readonly HashSet<string> _usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Forgets every name given so far.
        /// </summary>
        public void Clear()
        {
            _usedNames.Clear();
        }

        /// <summary>
        /// Gives a unique name built on baseName, kept to the letters, digits and underscores that
        /// a report name may hold.
        /// </summary>
        public string GenerateName(string baseName)
        {
            string name = MakeValidName(baseName);
            string candidate = name;
            for (int i = 1; _usedNames.Contains(candidate); i++)
            {
                candidate = name + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            _usedNames.Add(candidate);
            return candidate;
        }

        /// <summary>
        /// Gives a unique name built on the localized string of the resource key.
        /// </summary>
        public string GenerateNameFromResource(string resourceKey)
        {
            return GenerateName(ReportingResourceHelper.GetResourceString(resourceKey));
        }

        private static string MakeValidName(string baseName)
        {
            var builder = new StringBuilder();
            if (baseName != null)
            {
                foreach (char c in baseName)
                {
                    if (c == '_' || char.IsLetter(c) || (builder.Length > 0 && char.IsDigit(c)))
                    {
                        builder.Append(c);
                    }
                }
            }
            return builder.Length > 0 ? builder.ToString() : "Item";
        }
    }
}
