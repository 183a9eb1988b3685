// Stand-in for DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1): grid and tree-list controls over an
// ItemsSource list (row handle = item index) that keep the selected and focused rows, write cell
// values through the column's field name, and raise the grid events the suite handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public partial class ColumnBase : BaseColumn
    {
        public string FieldName { get; set; }

        public object Header { get; set; }
    }

    public partial class GridColumn : ColumnBase
    {
    }

    public class CurrentColumnChangedEventArgs : RoutedEventArgs
    {
        public ColumnBase OldColumn { get; set; }

        public ColumnBase NewColumn { get; set; }
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public object OldItem { get; set; }

        public object NewItem { get; set; }
    }

    public delegate void CurrentColumnChangedEventHandler(object sender, CurrentColumnChangedEventArgs e);

    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);

    public class GridColumnDataEventArgs : EventArgs
    {
        /// <summary>The grid column whose cell is read or written (a grid's columns are grid columns).</summary>
        public GridColumn Column { get; set; }

        public int ListSourceRowIndex { get; set; }

        public bool IsGetData { get; set; }

        public object Value { get; set; }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public ColumnBase Column { get; set; }

        public object Value1 { get; set; }

        public object Value2 { get; set; }

        /// <summary>The list index of the first row's item.</summary>
        public int ListSourceRowIndex1 { get; set; }

        /// <summary>The list index of the second row's item.</summary>
        public int ListSourceRowIndex2 { get; set; }

        public int Result { get; set; }

        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class TreeListCustomColumnSortEventArgs : CustomColumnSortEventArgs
    {
    }

    public delegate void TreeListCustomColumnSortEventHandler(object sender, TreeListCustomColumnSortEventArgs e);

    public class TreeListUnboundColumnDataEventArgs : EventArgs
    {
        /// <summary>The tree list column whose cell is read or written.</summary>
        public ColumnBase Column { get; set; }

        public int ListSourceRowIndex { get; set; }

        public bool IsGetData { get; set; }

        public object Value { get; set; }

        /// <summary>The node whose cell is read or written.</summary>
        public TreeListNode Node { get; set; }
    }

    public delegate void TreeListUnboundColumnDataEventHandler(object sender, TreeListUnboundColumnDataEventArgs e);

    /// <summary>Data of the row that a row element shows.</summary>
    public partial class RowData
    {
        public RowHandle RowHandle { get; set; }

        public object Row { get; set; }
    }

    public class GridRowContent : ContentControl
    {
    }

    /// <summary>The data context of an in-place cell editor: its view and column.</summary>
    public partial class EditGridCellData
    {
        public DataViewBase View { get; set; }

        public GridColumn Column { get; set; }

        public int RowHandle { get; set; }

        public RowData RowData { get; set; }

        /// <summary>Raised when the cell's content changes.</summary>
        public event EventHandler ContentChanged;

        public void OnContentChanged()
        {
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract partial class DataControlBase : Control
    {
        private readonly List<int> _selectedRowHandles = new List<int>();

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase));

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public event CurrentColumnChangedEventHandler CurrentColumnChanged;

        public event CurrentItemChangedEventHandler CurrentItemChanged;

        internal IList Rows => ItemsSource as IList ?? (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? (IList)new object[0];

        public int VisibleRowCount => Rows.Count;

        public object GetRow(int rowHandle)
        {
            var rows = Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        public int[] GetSelectedRowHandles() => _selectedRowHandles.ToArray();

        public void SelectItem(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < Rows.Count && !_selectedRowHandles.Contains(rowHandle))
            {
                _selectedRowHandles.Add(rowHandle);
                SyncSelectedItem(rowHandle, true);
            }
        }

        public void UnselectItem(int rowHandle)
        {
            _selectedRowHandles.Remove(rowHandle);
            SyncSelectedItem(rowHandle, false);
        }

        public void UnselectAll()
        {
            _selectedRowHandles.Clear();
            SelectedItems.Clear();
        }

        /// <summary>Writes a value into the row's property named by the column's field name.</summary>
        public void SetCellValue(int rowHandle, ColumnBase column, object value)
        {
            var row = GetRow(rowHandle);
            if (row == null || column == null)
            {
                return;
            }
            var property = TypeDescriptor.GetProperties(row)[column.FieldName];
            if (property == null)
            {
                throw new ArgumentException($"The row has no field {column.FieldName}.");
            }
            property.SetValue(row, value);
        }

        public object GetCellValue(int rowHandle, ColumnBase column)
        {
            var row = GetRow(rowHandle);
            return row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName]?.GetValue(row);
        }

        protected void OnCurrentColumnChanged(ColumnBase oldColumn, ColumnBase newColumn)
        {
            CurrentColumnChanged?.Invoke(this, new CurrentColumnChangedEventArgs { OldColumn = oldColumn, NewColumn = newColumn });
        }

        protected void OnCurrentItemChanged(object oldItem, object newItem)
        {
            CurrentItemChanged?.Invoke(this, new CurrentItemChangedEventArgs { OldItem = oldItem, NewItem = newItem });
        }

        internal void RaiseCurrentItemChanged(object oldItem, object newItem) => OnCurrentItemChanged(oldItem, newItem);
    }

    public abstract class GridDataControlBase : DataControlBase
    {
        private DataViewBase _view;

        public DataViewBase View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (_view != null)
                {
                    _view.DataControl = this;
                }
            }
        }
    }

    public partial class GridControl : GridDataControlBase
    {
        public event CustomColumnSortEventHandler CustomColumnSort;

        public event GridColumnDataEventHandler CustomUnboundColumnData;

        public static readonly RoutedEvent EndSortingEvent =
            EventManager.RegisterRoutedEvent("EndSorting", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(GridControl));

        public event RoutedEventHandler EndSorting
        {
            add { AddHandler(EndSortingEvent, value); }
            remove { RemoveHandler(EndSortingEvent, value); }
        }

        public object GetFocusedRow() => View == null ? null : GetRow(View.FocusedRowHandle);

        /// <summary>Sorts the rows by a column, asking CustomColumnSort to compare, then raises EndSorting.</summary>
        public void SortBy(ColumnBase column)
        {
            SortBy(column, DevExpress.Data.ColumnSortOrder.Ascending);
        }

        /// <summary>
        /// Sorts the rows by a column in the order given (None leaves the rows as they are), asking
        /// CustomColumnSort to compare two rows by their values and list indexes; the column keeps
        /// the order. Then raises EndSorting.
        /// </summary>
        public void SortBy(ColumnBase column, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            column.SortOrder = sortOrder;
            if (sortOrder != DevExpress.Data.ColumnSortOrder.None && ItemsSource is IList list && !list.IsReadOnly && !list.IsFixedSize)
            {
                var rows = list.Cast<object>().ToList();
                var indexes = rows.Select((row, index) => (row, index)).ToList();
                var property = (string name, object row) => string.IsNullOrEmpty(name) ? null : TypeDescriptor.GetProperties(row)[name]?.GetValue(row);
                int sign = sortOrder == DevExpress.Data.ColumnSortOrder.Descending ? -1 : 1;
                indexes.Sort((a, b) =>
                {
                    var args = new CustomColumnSortEventArgs { Column = column, Value1 = property(column.FieldName, a.row), Value2 = property(column.FieldName, b.row), ListSourceRowIndex1 = a.index, ListSourceRowIndex2 = b.index };
                    CustomColumnSort?.Invoke(this, args);
                    return sign * (args.Handled ? args.Result : Comparer.Default.Compare(args.Value1, args.Value2));
                });
                list.Clear();
                indexes.ForEach(r => list.Add(r.row));
            }
            RaiseEvent(new RoutedEventArgs(EndSortingEvent, this));
        }

        /// <summary>Asks CustomUnboundColumnData for an unbound column's value.</summary>
        public object GetUnboundValue(int rowHandle, ColumnBase column)
        {
            var args = new GridColumnDataEventArgs { Column = column as GridColumn, ListSourceRowIndex = rowHandle, IsGetData = true };
            CustomUnboundColumnData?.Invoke(this, args);
            return args.Value;
        }
    }

    public partial class TreeListControl : GridDataControlBase
    {
    }

    public abstract partial class DataViewBase : Control
    {
        private int _focusedRowHandle;

        public DataControlBase DataControl { get; internal set; }

        public int FocusedRowHandle
        {
            get { return _focusedRowHandle; }
            set
            {
                if (_focusedRowHandle == value)
                {
                    return;
                }
                var old = DataControl?.GetRow(_focusedRowHandle);
                _focusedRowHandle = value;
                DataControl?.RaiseCurrentItemChanged(old, DataControl.GetRow(value));
            }
        }

        public BaseEdit ActiveEditor { get; private set; }

        public string SearchString { get; set; }

        /// <summary>Opens an editor on the focused row, holding that row's value of the focused column.</summary>
        public void ShowEditor()
        {
            ActiveEditor = new BaseEdit { EditValue = FocusedColumn == null ? null : DataControl?.GetCellValue(FocusedRowHandle, FocusedColumn) };
            RaiseShownEditor(FocusedRowHandle, FocusedColumn, ActiveEditor);
        }

        /// <summary>Ends the edit, writing the editor's value to the focused row's cell.</summary>
        public void CloseEditor()
        {
            if (ActiveEditor != null && FocusedColumn != null)
            {
                DataControl?.SetCellValue(FocusedRowHandle, FocusedColumn, ActiveEditor.EditValue);
            }
            ActiveEditor = null;
        }

        public ColumnBase FocusedColumn { get; set; }

        public void MoveNextRow()
        {
            if (DataControl != null && FocusedRowHandle < DataControl.VisibleRowCount - 1)
            {
                FocusedRowHandle++;
            }
        }

        public void MovePrevRow()
        {
            if (FocusedRowHandle > 0)
            {
                FocusedRowHandle--;
            }
        }
    }

    public abstract partial class GridViewBase : DataViewBase
    {
    }

    public partial class TableView : GridViewBase
    {
        public void BestFitColumns()
        {
            InvalidateMeasure();
        }
    }

    public partial class TreeListView : DataViewBase
    {
        public event TreeListCustomColumnSortEventHandler CustomColumnSort;

        public event TreeListUnboundColumnDataEventHandler CustomUnboundColumnData;

        public void BestFitColumns()
        {
            InvalidateMeasure();
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>A node of a tree list.</summary>
    public partial class TreeListNode
    {
        public object Content { get; set; }
    }
}
