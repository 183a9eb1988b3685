// Stand-in for DevExpress.Xpf.Grid (v22.1): the grid's copy to the clipboard and its
// CopyingToClipboard event, which the dashboard's grid gadgets (part 144) handle to write their own text;
// the view's ShownEditor and its grid menu (ShowGridMenu with the menu's column).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class CopyingToClipboardEventArgs : RoutedEventArgs
    {
        public CopyingToClipboardEventArgs(DataControlBase source, IEnumerable<int> rowHandles)
            : base(GridControl.CopyingToClipboardEvent, source)
        {
            RowHandles = rowHandles;
        }

        public IEnumerable<int> RowHandles { get; }
    }

    public delegate void CopyingToClipboardEventHandler(object sender, CopyingToClipboardEventArgs e);

    public partial class GridControl
    {
        public static readonly RoutedEvent CopyingToClipboardEvent =
            EventManager.RegisterRoutedEvent("CopyingToClipboard", RoutingStrategy.Direct, typeof(CopyingToClipboardEventHandler), typeof(GridControl));

        public event CopyingToClipboardEventHandler CopyingToClipboard
        {
            add { AddHandler(CopyingToClipboardEvent, value); }
            remove { RemoveHandler(CopyingToClipboardEvent, value); }
        }

        /// <summary>
        /// Copies the selected rows: raises CopyingToClipboard and, unless a handler did the copy,
        /// puts the rows' display texts on the clipboard (tab between cells, a line per row).
        /// </summary>
        public void CopySelectedItemsToClipboard()
        {
            var handles = GetSelectedRowHandles();
            var args = new CopyingToClipboardEventArgs(this, handles);
            RaiseEvent(args);
            if (args.Handled)
            {
                return;
            }
            var columns = Columns.OrderBy(c => c.VisibleIndex).ToList();
            var lines = handles.Select(h => string.Join("\t", columns.Select(c => GetCellDisplayText(h, c))));
            Clipboard.SetText(string.Join("\r\n", lines));
        }
    }

    public abstract partial class DataViewBase
    {
        /// <summary>Raised when an editor of a cell has opened (ShowEditor).</summary>
        public event EditorEventHandler ShownEditor;

        /// <summary>Raised before the view shows a context menu (ShowColumnMenu).</summary>
        public event GridMenuEventHandler ShowGridMenu;

        protected void RaiseShownEditor(int rowHandle, ColumnBase column, BaseEdit editor)
        {
            ShownEditor?.Invoke(this, new EditorEventArgs(this, rowHandle, column, editor));
        }

        /// <summary>Shows the menu of a column's header: the handlers of ShowGridMenu set its items up first.</summary>
        public void ShowColumnMenu(ColumnBase column)
        {
            ShowGridMenu?.Invoke(this, new GridMenuEventArgs(new GridMenuInfo(GridMenuType.Column, column as GridColumn)));
        }
    }

    public enum GridMenuType
    {
        Column,
        RowCell,
        TotalSummary,
        GroupPanel,
    }

    /// <summary>The menu about to be shown: its kind and the column it was opened on.</summary>
    public class GridMenuInfo
    {
        public GridMenuInfo(GridMenuType menuType, GridColumn column)
        {
            MenuType = menuType;
            Column = column;
        }

        public GridMenuType MenuType { get; }

        public GridColumn Column { get; }
    }

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuInfo menuInfo)
        {
            MenuInfo = menuInfo;
        }

        public GridMenuInfo MenuInfo { get; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
}
