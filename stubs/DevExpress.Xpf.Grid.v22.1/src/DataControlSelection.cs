// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the materials screens
// (part 067) use it: the selection of any data control (grid or tree list) by items, by a range of
// rows or all rows, batched between BeginSelection and EndSelection; the data control's current
// column, kept with its view's focused column; a cell value by field name; a column's moving flag
// and binding; and the item a lookup editor's value selects.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public abstract partial class DataControlBase
    {
        private IList _selectedItems;
        private object _selectedItem;
        private ColumnBase _currentColumn;
        private int _selectionLockCount;

        /// <summary>
        /// The items of the selected rows. A grid control keeps them in its bindable SelectedItems;
        /// other data controls keep them here.
        /// </summary>
        public IList SelectedItems
        {
            get { return this is GridControl grid ? grid.SelectedItems : _selectedItems ?? (_selectedItems = new ObservableCollection<object>()); }
            set
            {
                if (this is GridControl grid)
                {
                    grid.SelectedItems = value;
                }
                else
                {
                    _selectedItems = value;
                }
            }
        }

        /// <summary>The selected item; setting it makes its row the only selected one.</summary>
        public object SelectedItem
        {
            get
            {
                var item = this is GridControl grid ? grid.SelectedItem : _selectedItem;
                return item ?? GetSelectedRowHandles().Select(GetRow).FirstOrDefault();
            }
            set
            {
                UnselectAll();
                var rowHandle = value == null ? -1 : Rows.IndexOf(value);
                if (rowHandle >= 0)
                {
                    SelectItem(rowHandle);
                }
                if (this is GridControl grid)
                {
                    grid.SelectedItem = value;
                }
                else
                {
                    _selectedItem = value;
                }
            }
        }

        /// <summary>The focused column, the same as the view's focused column.</summary>
        public ColumnBase CurrentColumn
        {
            get { return OwnView?.FocusedColumn ?? _currentColumn; }
            set
            {
                var old = CurrentColumn;
                _currentColumn = value;
                if (OwnView != null)
                {
                    OwnView.FocusedColumn = value;
                }
                if (old != value)
                {
                    OnCurrentColumnChanged(old, value);
                }
            }
        }

        private DataViewBase OwnView => (this as GridDataControlBase)?.View;

        /// <summary>Starts a batch of selection changes; the last EndSelection tells the view once.</summary>
        public void BeginSelection()
        {
            if (this is GridControl grid)
            {
                grid.BeginSelection();
            }
            else
            {
                _selectionLockCount++;
            }
        }

        public void EndSelection()
        {
            if (this is GridControl grid)
            {
                grid.EndSelection();
            }
            else if (_selectionLockCount > 0 && --_selectionLockCount == 0)
            {
                (OwnView as TreeListView)?.RaiseSelectionChanged();
            }
        }

        /// <summary>Selects the rows from one handle to the other, both included.</summary>
        public void SelectRange(int startRowHandle, int endRowHandle)
        {
            for (var rowHandle = System.Math.Min(startRowHandle, endRowHandle); rowHandle <= System.Math.Max(startRowHandle, endRowHandle); rowHandle++)
            {
                SelectItem(rowHandle);
            }
        }

        /// <summary>Selects every row.</summary>
        public void SelectAll() => SelectRange(0, VisibleRowCount - 1);

        /// <summary>The row's value of the named field.</summary>
        public object GetCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }

        /// <summary>Keeps the selected items in step with the selected row handles.</summary>
        private void SyncSelectedItem(int rowHandle, bool selected)
        {
            var item = GetRow(rowHandle);
            if (item == null)
            {
                return;
            }
            if (selected && !SelectedItems.Contains(item))
            {
                SelectedItems.Add(item);
            }
            else if (!selected)
            {
                SelectedItems.Remove(item);
            }
        }
    }

    public partial class ColumnBase
    {
        /// <summary>Whether the user may drag the column to another place.</summary>
        public DefaultBoolean AllowMoving { get; set; } = DefaultBoolean.Default;

        /// <summary>The binding that gives the column's cell values.</summary>
        public BindingBase Binding { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    public partial class LookUpEdit
    {
        /// <summary>
        /// The item that the edit value stands for: the item whose ValueMember field holds it, or the
        /// item itself where no ValueMember is set. Setting it sets the edit value.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                var items = (ItemsSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
                return items.FirstOrDefault(item => Equals(ValueOf(item), EditValue));
            }
            set { EditValue = value == null ? null : ValueOf(value); }
        }

        private object ValueOf(object item) =>
            string.IsNullOrEmpty(ValueMember) ? item : TypeDescriptor.GetProperties(item)[ValueMember]?.GetValue(item);
    }
}
