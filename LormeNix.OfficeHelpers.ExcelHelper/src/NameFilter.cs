using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.OfficeHelpers.ExcelHelper
{
    /// <summary>
    /// Picks worksheets or columns by name (case-insensitive).
    /// </summary>
    public class NameFilter
    {
        public List<string> Names { get; set; } = new List<string>();

        public FilterAction Action { get; set; }

        internal bool Passes(string name)
        {
            bool listed = Names != null && Names.Contains(name, StringComparer.OrdinalIgnoreCase);
            return Action == FilterAction.Accept ? listed : !listed;
        }
    }
}
