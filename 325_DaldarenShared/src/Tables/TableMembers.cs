using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

// What part 020's elevation view reads of an entity's tables: the headers by name, the table's
// columns, state and icon, and each row's cells, entity, colors and switch (written from its
// callers; no part declares these members).
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// The column headers of a table, found by name too.
    /// </summary>
    [Serializable]
    public class HeaderItemList : List<HeaderItem>
    {
        /// <summary>
        /// The index of the column of the name, or -1.
        /// </summary>
        public int IndexOf(string headerName)
        {
            return FindIndex(item => item != null && string.Equals(item.HeaderName, headerName, StringComparison.Ordinal));
        }
    }

    public partial class Table
    {
        /// <summary>
        /// The number of columns (headers).
        /// </summary>
        public int ColumnCount
        {
            get { return Headers.Count; }
        }

        /// <summary>
        /// Whether the table is drawn with the view's primitives (the elevation view shows it in a
        /// grid instead); a table not drawn takes no room in the drawing's bounds.
        /// </summary>
        public bool ShouldDrawTable
        {
            get { return HasBounds; }
            set { HasBounds = value; }
        }

        /// <summary>
        /// Whether the table's tab is the one selected.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// The icon of the table's status shown on its tab, or null.
        /// </summary>
        public Image StatusIcon { get; set; }

        /// <summary>
        /// Whether the grid shows the headers as its columns' captions.
        /// </summary>
        public bool UseColumnHeaders { get; set; } = true;

        /// <summary>
        /// The columns whose cells are not text, by column index: the type of their values (a
        /// picture, a cell editor).
        /// </summary>
        public Dictionary<int, Type> ExceptionalColumns { get; } = new Dictionary<int, Type>();

        /// <summary>
        /// Whether the table is shown: it has columns and, unless the view shows graphics besides
        /// it, rows.
        /// </summary>
        public bool IsValidTable(bool containsGraphicPrimitives)
        {
            return ColumnCount > 0 && (Rows.Count > 0 || containsGraphicPrimitives);
        }
    }

    public partial class TableRow : IEnumerable
    {
        /// <summary>
        /// The value of the cell in the column of the index (part 020's elevation view reads a
        /// row's cells so).
        /// </summary>
        public object this[int index]
        {
            get { return Values[index]; }
        }

        /// <summary>
        /// The number of cells.
        /// </summary>
        public int Count
        {
            get { return Values.Length; }
        }

        public IEnumerator GetEnumerator()
        {
            return Values.GetEnumerator();
        }

        /// <summary>
        /// Copies the cells' values into the array from the index on.
        /// </summary>
        public void CopyTo(object[] array, int index)
        {
            Values.CopyTo(array, index);
        }

        /// <summary>
        /// The object the row stands for when it is not one entity (a set of ids, a data object).
        /// </summary>
        public object AssociatedObject { get; set; }

        /// <summary>
        /// The color mask the row is shown in (Mask.None: the grid's own colors).
        /// </summary>
        public Mask ColorMask { get; set; }

        /// <summary>
        /// The switch the row is shown under.
        /// </summary>
        public Mask VisibilityMask { get; set; }

        /// <summary>
        /// Whether the row takes its colors from the palette entry ColorPaletteID instead.
        /// </summary>
        public bool UsePaletteColors { get; set; }

        public int ColorPaletteID { get; set; }
    }
}

namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The text (line) color shown on the palette entry's fill: black on the light hues, white
        /// on the dark ones, so that it reads.
        /// </summary>
        public static Color GetPaletteColor(int paletteID)
        {
            Color fill = GetPaletteFillColor(paletteID);
            return fill.GetBrightness() > 0.45f ? Color.Black : Color.White;
        }
    }
}
