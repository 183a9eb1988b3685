using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Helpers for DevExpress grids.
    /// </summary>
    public static class DxGridHelper
    {
        /// <summary>
        /// Opens the editor of the grid's current cell and gives it keyboard focus.
        /// </summary>
        public static void FocusCurrentCellEditor(GridDataControlBase grid, DataViewBase view)
        {
            if (grid == null || view == null)
            {
                return;
            }

            view.ShowEditor();
            if (view.ActiveEditor != null)
            {
                Keyboard.Focus(view.ActiveEditor);
            }
        }
    }
}
