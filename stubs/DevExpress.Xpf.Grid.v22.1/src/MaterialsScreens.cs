// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the materials screens
// (part 067) use it: read-only columns, the column header menu's items, the table view's row double
// click, focused-row change and filter popup, the cancellable ShowingEditor of table and tree list
// views, the tree list view's selection change, and the lookup editor under the grid's XAML namespace.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Xpf.Editors;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid.LookUp")]

namespace DevExpress.Xpf.Grid
{
    public partial class ColumnBase
    {
        /// <summary>A read-only column's cells open no editor.</summary>
        public bool ReadOnly { get; set; }
    }

    public abstract partial class DataViewBase
    {
        /// <summary>The items added to the menu of a column header.</summary>
        public Collection<object> ColumnMenuCustomizations { get; } = new Collection<object>();

        /// <summary>
        /// Asks the handlers whether an editor may open on a row's cell of a column; false where the
        /// column is read-only, the view allows no editing, or a handler cancels.
        /// </summary>
        public bool CanShowEditor(int rowHandle, ColumnBase column)
        {
            if (column == null || column.ReadOnly || !AllowEditing)
            {
                return false;
            }
            var args = CreateShowingEditorEventArgs(rowHandle, column);
            OnShowingEditor(args);
            return !args.Cancel;
        }

        internal virtual ShowingEditorEventArgs CreateShowingEditorEventArgs(int rowHandle, ColumnBase column) =>
            new ShowingEditorEventArgs(rowHandle, column, DataControl?.GetRow(rowHandle));

        internal virtual void OnShowingEditor(ShowingEditorEventArgs e)
        {
        }
    }

    public partial class TableView
    {
        public event RowDoubleClickEventHandler RowDoubleClick;

        public event ShowingEditorEventHandler ShowingEditor;

        public event FilterPopupEventHandler ShowFilterPopup;

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        /// <summary>A double click on a row raises RowDoubleClick with the row hit.</summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var hitInfo = CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hitInfo.InRow)
            {
                RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs(hitInfo));
            }
        }

        /// <summary>Focuses a row and tells the handlers the row left and the row now focused.</summary>
        public void FocusRow(int rowHandle)
        {
            var oldRow = DataControl?.GetRow(FocusedRowHandle);
            FocusedRowHandle = rowHandle;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(oldRow, DataControl?.GetRow(rowHandle)));
        }

        /// <summary>Opens a column's filter popup: a combo box editor that the handlers fill.</summary>
        public ComboBoxEdit OpenFilterPopup(ColumnBase column)
        {
            var args = new FilterPopupEventArgs(column, new ComboBoxEdit());
            ShowFilterPopup?.Invoke(this, args);
            return args.ComboBoxEdit;
        }

        internal override void OnShowingEditor(ShowingEditorEventArgs e) => ShowingEditor?.Invoke(this, e);
    }

    public partial class TreeListView
    {
        public event TreeListShowingEditorEventHandler ShowingEditor;

        public event TreeListSelectionChangedEventHandler SelectionChanged;

        /// <summary>Tells the handlers that the rows selected in the tree list changed.</summary>
        public void RaiseSelectionChanged() => SelectionChanged?.Invoke(this, new TreeListSelectionChangedEventArgs());

        internal override ShowingEditorEventArgs CreateShowingEditorEventArgs(int rowHandle, ColumnBase column) =>
            new TreeListShowingEditorEventArgs(rowHandle, column, DataControl?.GetRow(rowHandle));

        internal override void OnShowingEditor(ShowingEditorEventArgs e) => ShowingEditor?.Invoke(this, (TreeListShowingEditorEventArgs)e);
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(TableViewHitInfo hitInfo)
        {
            HitInfo = hitInfo;
        }

        public TableViewHitInfo HitInfo { get; }
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class ShowingEditorEventArgs : RoutedEventArgs
    {
        public ShowingEditorEventArgs(int rowHandle, ColumnBase column, object row)
        {
            RowHandle = rowHandle;
            Column = column;
            Row = row;
        }

        public bool Cancel { get; set; }

        public int RowHandle { get; }

        public ColumnBase Column { get; }

        public object Row { get; }
    }

    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

    public class TreeListShowingEditorEventArgs : ShowingEditorEventArgs
    {
        public TreeListShowingEditorEventArgs(int rowHandle, ColumnBase column, object row)
            : base(rowHandle, column, row)
        {
        }
    }

    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);

    public class FilterPopupEventArgs : RoutedEventArgs
    {
        public FilterPopupEventArgs(ColumnBase column, ComboBoxEdit comboBoxEdit)
        {
            Column = column;
            ComboBoxEdit = comboBoxEdit;
        }

        public ColumnBase Column { get; }

        /// <summary>The editor of the popup, whose items the handlers set.</summary>
        public ComboBoxEdit ComboBoxEdit { get; }
    }

    public delegate void FilterPopupEventHandler(object sender, FilterPopupEventArgs e);

    public class FocusedRowChangedEventArgs : RoutedEventArgs
    {
        public FocusedRowChangedEventArgs(object oldRow, object newRow)
        {
            OldRow = oldRow;
            NewRow = newRow;
        }

        public object OldRow { get; }

        public object NewRow { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class TreeListSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TreeListSelectionChangedEventHandler(object sender, TreeListSelectionChangedEventArgs e);
}
