using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Foundation.UI.Controls.Settings
{
    /// <summary>
    /// Compares the text of two items ordinally, upper and lower case told apart, as the lists of
    /// settings and formulas sort names that differ only in case.
    /// </summary>
    public class CaseSensitiveComparer : IComparer, IComparer<string>, IEqualityComparer<string>
    {
        public int Compare(object x, object y) => Compare(x?.ToString(), y?.ToString());

        public int Compare(string x, string y) => string.CompareOrdinal(x, y);

        public bool Equals(string x, string y) => string.Equals(x, y, StringComparison.Ordinal);

        public int GetHashCode(string obj) => obj == null ? 0 : StringComparer.Ordinal.GetHashCode(obj);
    }
}
