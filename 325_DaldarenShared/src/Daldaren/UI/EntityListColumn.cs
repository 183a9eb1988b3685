using System;

namespace Daldaren.UI
{
    /// <summary>
    /// A column of an entity list; the columns are shown in their ColumnOrder.
    /// </summary>
    [Serializable]
    public class EntityListColumn : IComparable
    {
        public int ColumnOrder { get; set; }

        /// <summary>
        /// The column's place in the list view's own columns (the data's index), its header text,
        /// whether it is shown and its width (0 for a hidden column, -1 to fit its items). Part
        /// 020's entity lists and their options dialog read and set them.
        /// </summary>
        public int ColumnIndex { get; set; }

        public string ColumnHeader { get; set; }

        public bool ColumnVisibility { get; set; } = true;

        public int ColumnWidth { get; set; } = -1;

        /// <summary>
        /// Columns sort by their ColumnOrder (the options dialog lists them so).
        /// </summary>
        public int CompareTo(object obj)
        {
            EntityListColumn other = obj as EntityListColumn;
            return other == null ? 1 : ColumnOrder.CompareTo(other.ColumnOrder);
        }
    }
}
