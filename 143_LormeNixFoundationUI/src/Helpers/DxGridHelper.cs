using System.Collections;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    /// Helpers for DevExpress grids.
    /// </summary>
    public static partial class DxGridHelper
    {
        private static readonly StringAsDateTimeComparer _dateTimeComparer = new StringAsDateTimeComparer();

        /// <summary>
        /// The sort comparer of a column that shows dates as text: it orders them by date.
        /// </summary>
        public static IComparer SortComparerForDateTimeType
        {
            get { return _dateTimeComparer; }
        }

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
