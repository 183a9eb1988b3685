// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the materials screens
// (part 067) use it: read-only columns, the column header menu's items, the table view's row double
// click, focused-row change and filter popup, the cancellable ShowingEditor of table and tree list
// views, the tree list view's selection change, and the lookup editor under the grid's XAML namespace;
// a column's auto-filter value and the clearing of column filters, grouping and the most recently used
// filters; setting the focused row's cell; moving to the first row or a given one and scrolling a row
// into view (the view's top row).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Data.Filtering;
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

        /// <summary>The value typed in the column's auto-filter row; null where none.</summary>
        public object AutoFilterValue { get; set; }
    }

    public partial class GridControl
    {
        private readonly List<CriteriaOperator> _mruFilters = new List<CriteriaOperator>();

        /// <summary>The filters most recently applied, newest first.</summary>
        public IList<CriteriaOperator> MRUFilters => _mruFilters;

        /// <summary>Clears the column's auto-filter value, and the grid's filter where it names the column.</summary>
        public void ClearColumnFilter(ColumnBase column) => ClearColumnFilter(column?.FieldName);

        public void ClearColumnFilter(string fieldName)
        {
            foreach (var column in Columns.Where(c => c.FieldName == fieldName))
            {
                column.AutoFilterValue = null;
            }
            if (!string.IsNullOrEmpty(fieldName) && !ReferenceEquals(FilterCriteria, null) && FilterCriteria.ToString().Contains("[" + fieldName + "]"))
            {
                FilterCriteria = null;
            }
        }

        public void ClearMRUFilter() => _mruFilters.Clear();

        /// <summary>Ungroups the rows: no column groups them any more.</summary>
        public void ClearGrouping()
        {
            foreach (var column in Columns)
            {
                column.GroupIndex = -1;
            }
            RefreshData();
        }

        /// <summary>Writes the value into the focused row's cell of the column.</summary>
        public void SetFocusedRowCellValue(ColumnBase column, object value)
        {
            if (View != null)
            {
                SetCellValue(View.FocusedRowHandle, column, value);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == FilterCriteriaProperty && e.NewValue is CriteriaOperator filter)
            {
                _mruFilters.Remove(filter);
                _mruFilters.Insert(0, filter);
            }
        }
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

        /// <summary>The first row shown in the view.</summary>
        public int TopRowIndex { get; set; }

        public void MoveFirstRow()
        {
            if (DataControl != null && DataControl.VisibleRowCount > 0)
            {
                FocusedRowHandle = 0;
            }
        }

        /// <summary>Scrolls the view so that the item's row is shown: it becomes the top row.</summary>
        public void ScrollIntoView(object item)
        {
            var index = DataControl?.Rows.IndexOf(item) ?? -1;
            if (index >= 0)
            {
                TopRowIndex = index;
            }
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
        /// <summary>Focuses the row of the handle.</summary>
        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;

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
