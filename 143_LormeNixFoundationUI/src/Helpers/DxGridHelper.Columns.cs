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
