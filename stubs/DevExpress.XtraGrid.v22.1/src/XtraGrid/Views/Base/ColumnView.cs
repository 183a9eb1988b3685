// Stand-in for DevExpress.XtraGrid.Views.Base.ColumnView (DevExpress.XtraGrid.v22.1): a view of rows in columns: the grid control's data source rows, their cell values (an unbound column's through CustomUnboundColumnData), the focused row and the in-place editor of the focused cell.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ColumnView : BaseView
    {
        private GridColumnCollection _columns;
        private int _focusedRowHandle = GridControl.InvalidRowHandle;
        private int _dataUpdates;

        public GridColumnCollection Columns => _columns ?? (_columns = CreateColumnCollection());

        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);

        public ColumnViewOptionsView OptionsView => _optionsView ?? (_optionsView = CreateOptionsView());

        private ColumnViewOptionsView _optionsView;

        protected virtual ColumnViewOptionsView CreateOptionsView() => new ColumnViewOptionsView();

        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();

        public bool ActiveFilterEnabled { get; set; } = true;

        /// <summary>Setting another filter raises ColumnFilterChanged.</summary>
        public string ActiveFilterString
        {
            get => _activeFilterString;
            set
            {
                if (_activeFilterString == (value ?? string.Empty))
                    return;
                _activeFilterString = value ?? string.Empty;
                ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private string _activeFilterString = string.Empty;

        public event EventHandler ColumnFilterChanged;

        /// <summary>The in-place editor open on the focused cell, or null.</summary>
        public BaseEdit ActiveEditor { get; protected set; }

        public bool IsEditing => ActiveEditor != null;

        public GridColumn FocusedColumn { get; set; }

        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        public event CancelEventHandler ShowingEditor;

        public event EventHandler ShownEditor;

        public event EventHandler HiddenEditor;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        /// <summary>Declared for the callers; rows keep their data-source order, so it is not raised.</summary>
        public event CustomColumnSortEventHandler CustomColumnSort;

        public event RowCellAlignmentEventHandler RowCellDefaultAlignment;

        public event EventHandler RowCountChanged;

        internal override void SaveLayout(System.Xml.Linq.XElement layout)
        {
            foreach (GridColumn column in Columns)
                layout.Add(new System.Xml.Linq.XElement("Column", new System.Xml.Linq.XAttribute("FieldName", column.FieldName ?? string.Empty),
                    new System.Xml.Linq.XAttribute("VisibleIndex", column.VisibleIndex), new System.Xml.Linq.XAttribute("Width", column.Width)));
        }

        internal override void RestoreLayout(System.Xml.Linq.XElement layout)
        {
            foreach (System.Xml.Linq.XElement saved in layout.Elements("Column"))
            {
                GridColumn column = Columns.FirstOrDefault(c => c.FieldName == (string)saved.Attribute("FieldName"));
                if (column == null)
                    continue;
                column.VisibleIndex = (int)saved.Attribute("VisibleIndex");
                column.Width = (int)saved.Attribute("Width");
            }
        }

        internal void OnRowCountChanged() => RowCountChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>The text of a cell as the CustomColumnDisplayText handlers give it; null when none is hooked.</summary>
        internal string GetDisplayText(int rowHandle, GridColumn column, object value)
        {
            if (CustomColumnDisplayText == null)
                return null;
            var args = new CustomColumnDisplayTextEventArgs(column, value, value?.ToString() ?? string.Empty, rowHandle, rowHandle);
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        /// <summary>The rows the view shows: the grid control's data source list.</summary>
        protected IList Rows => DetailDataSource ?? GridControl?.DataRows ?? new object[0];

        /// <summary>The rows of a detail view: the master row's related list; null for a view showing the grid control's data source.</summary>
        internal IList DetailDataSource { get; set; }

        /// <summary>The list the view shows.</summary>
        public object DataSource => (object)DetailDataSource ?? GridControl?.DataSource;

        public int DataRowCount => Rows.Count;

        public virtual int RowCount => DataRowCount;

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < DataRowCount;

        public int GetRowHandle(int dataSourceIndex) => IsValidRowHandle(dataSourceIndex) ? dataSourceIndex : GridControl.InvalidRowHandle;

        public int GetVisibleRowHandle(int visibleIndex) => GetRowHandle(visibleIndex);

        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;

        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);

        /// <summary>The data source row shown at a row handle; null for a handle with no row.</summary>
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? Rows[rowHandle] : null;

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null || !IsValidRowHandle(rowHandle))
                return null;
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var e = new CustomColumnDataEventArgs(column, rowHandle, null, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            return GetFieldValue(GetRow(rowHandle), column.FieldName);
        }

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => column.RealColumnEdit.GetDisplayText(GetRowCellValue(rowHandle, column));

        /// <summary>The value of a field of a data source row.</summary>
        internal static object GetFieldValue(object row, string fieldName)
        {
            return row == null || string.IsNullOrEmpty(fieldName) ? null : TypeDescriptor.GetProperties(row).Find(fieldName, true)?.GetValue(row);
        }

        internal void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || !IsValidRowHandle(rowHandle))
                return;
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, rowHandle, value, false));
            }
            else
            {
                object row = GetRow(rowHandle);
                TypeDescriptor.GetProperties(row).Find(column.FieldName, true)?.SetValue(row, value);
            }
            GridControl?.InvalidateRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        /// <summary>The look of a cell: the grid control draws its colours.</summary>
        internal virtual AppearanceObject GetRowCellAppearance(int rowHandle, GridColumn column) => new AppearanceObject();

        /// <summary>Focusing a row closes the editor; a handle past the last row focuses the last row, another handle with no row none.</summary>
        public int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                int handle = IsValidRowHandle(value) ? value : (DataRowCount > 0 && value >= DataRowCount ? DataRowCount - 1 : GridControl.InvalidRowHandle);
                if (handle == _focusedRowHandle)
                    return;
                HideEditor();
                int previous = _focusedRowHandle;
                _focusedRowHandle = handle;
                GridControl?.ShowFocusedRow(handle);
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);

        /// <summary>Opens a text editor on the focused cell, unless a ShowingEditor handler cancels.</summary>
        public void ShowEditor()
        {
            if (IsEditing || FocusedColumn == null || FocusedRowHandle < 0 || !FocusedColumn.OptionsColumn.AllowEdit)
                return;
            var showing = new CancelEventArgs();
            ShowingEditor?.Invoke(this, showing);
            if (showing.Cancel)
                return;
            ActiveEditor = new TextEdit { Text = Convert.ToString(FocusedValue) };
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Hands the editor's value on through ValidatingEditor; false when a handler refuses it.</summary>
        public bool PostEditor()
        {
            if (!IsEditing)
                return true;
            var e = new BaseContainerValidateEditorEventArgs(ActiveEditor.EditValue);
            ValidatingEditor?.Invoke(this, e);
            if (!e.Valid)
            {
                ((TextEdit)ActiveEditor).ErrorText = e.ErrorText;
                return false;
            }
            SetRowCellValue(FocusedRowHandle, FocusedColumn, e.Value);
            return true;
        }

        public void CloseEditor()
        {
            if (PostEditor())
                HideEditor();
        }

        public void HideEditor()
        {
            if (!IsEditing)
                return;
            ActiveEditor.Dispose();
            ActiveEditor = null;
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateCurrentRow()
        {
            if (FocusedRowHandle >= 0)
                GridControl?.InvalidateRow(FocusedRowHandle);
        }

        public void ClearSorting()
        {
            foreach (GridColumn column in Columns)
            {
                column.SortOrder = ColumnSortOrder.None;
                column.SortIndex = -1;
            }
        }

        public void BeginDataUpdate() => _dataUpdates++;

        public void EndDataUpdate()
        {
            if (_dataUpdates > 0 && --_dataUpdates == 0)
                GridControl?.RefreshDataSource();
        }

        internal void OnColumnsChanged()
        {
            if (GridControl != null && GridControl.MainView == this && !IsLockUpdate)
                GridControl.RefreshDataSource();
        }

        /// <summary>After the rows are shown again the focused row stays within them.</summary>
        internal void OnDataRefreshed()
        {
            if (_focusedRowHandle >= DataRowCount || (_focusedRowHandle < 0 && DataRowCount > 0))
                FocusedRowHandle = DataRowCount > 0 ? Math.Min(Math.Max(_focusedRowHandle, 0), DataRowCount - 1) : GridControl.InvalidRowHandle;
            else
                GridControl?.ShowFocusedRow(_focusedRowHandle);
        }

        public override void EndUpdate()
        {
            base.EndUpdate();
            if (!IsLockUpdate)
                OnColumnsChanged();
        }
    }
}
