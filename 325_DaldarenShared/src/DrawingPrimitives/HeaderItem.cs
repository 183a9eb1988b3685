using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>A column header of a <see cref="Table"/>: its text, and whether the column's cells may be edited.</summary>
    public class HeaderItem
    {
        public HeaderItem(string text, bool editable)
        {
            HeaderName = text;
            IsEditable = editable;
        }

        public string HeaderName { get; }

        public bool IsEditable { get; }

        /// <summary>One header for each text, in order, all editable or none.</summary>
        public static List<HeaderItem> CreateHeaderItems(IEnumerable<string> texts, bool editable)
        {
            return texts.Select(text => new HeaderItem(text, editable)).ToList();
        }
    }
}
