using System;
using System.Linq;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Helpers
{
    public static partial class DxGridHelper
    {
        /// <summary>
        /// Focuses the cell of a row in the column shown at the given place, then opens its editor
        /// once the grid is idle. Nothing happens before the grid is loaded.
        /// </summary>
        public static void SetFocusToEditableCell(this GridControl grid, int rowHandle, int visibleColumnIndex)
        {
            if (grid != null && grid.IsLoaded)
            {
                // No column at that place leaves no current column.
                grid.CurrentColumn = grid.Columns.FirstOrDefault(c => c.VisibleIndex == visibleColumnIndex);
                grid.View.FocusedRowHandle = rowHandle;

                // Opening the editor earlier than the grid's idle time fails: the cells are not laid out yet.
                grid.Dispatcher.BeginInvoke(new Action<GridDataControlBase, DataViewBase>(FocusCurrentCellEditor), DispatcherPriority.SystemIdle, grid, grid.View);
            }
        }

        /// <summary>
        /// Focuses the cell of the item's row in the named column, sorting the grid by that column
        /// first where a sort order is given. Where an editor type is given, the cell's editor is
        /// opened once the grid is idle. Nothing happens before the grid is loaded, or when no
        /// shown row holds the item.
        /// </summary>
        public static void SetFocusOnCell(GridControl grid, object item, string fieldName, DevExpress.Data.ColumnSortOrder sortOrder, Type editorType)
        {
            if (grid == null || !grid.IsLoaded)
            {
                return;
            }

            var column = grid.Columns.FirstOrDefault(c => c.FieldName == fieldName);
            if (column != null && sortOrder != DevExpress.Data.ColumnSortOrder.None)
            {
                column.SortOrder = sortOrder;
            }

            int rowHandle = Enumerable.Range(0, grid.VisibleRowCount).Where(handle => Equals(grid.GetRow(handle), item)).DefaultIfEmpty(-1).First();
            if (rowHandle < 0)
            {
                return;
            }

            grid.CurrentColumn = column;
            grid.View.FocusedRowHandle = rowHandle;
            if (editorType != null)
            {
                grid.Dispatcher.BeginInvoke(new Action<GridDataControlBase, DataViewBase>(FocusCurrentCellEditor), DispatcherPriority.SystemIdle, grid, grid.View);
            }
        }

        /// <summary>Shows every column of the grid that the user had hidden.</summary>
        public static void ResetAllGridColumnsToVisible(GridControl grid)
        {
            // The hidden columns are listed first, so that showing them does not change the list being walked.
            foreach (var column in grid.Columns.Where(c => !c.Visible).ToList())
            {
                column.Visible = true;
            }
        }
    }
}
