// Stand-in for DevExpress.XtraGrid.Views.Base.ColumnView (DevExpress.XtraGrid.v22.1): a view of rows in columns: the grid control's data source rows, their cell values and the focused row.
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

        public GridColumnCollection Columns => _columns ?? (_columns = CreateColumnCollection());

        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);

        public ColumnViewOptionsView OptionsView => _optionsView ?? (_optionsView = CreateOptionsView());

        private ColumnViewOptionsView _optionsView;

        protected virtual ColumnViewOptionsView CreateOptionsView() => new ColumnViewOptionsView();

        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();

        public BaseEdit ActiveEditor { get; protected set; }

        public GridColumn FocusedColumn { get; set; }

        /// <summary>The rows the view shows: the grid control's data source list.</summary>
        protected IList Rows => GridControl?.DataRows ?? new object[0];

        public int DataRowCount => Rows.Count;

        public virtual int RowCount => DataRowCount;

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < DataRowCount;

        /// <summary>The data source row shown at a row handle; null for a handle with no row.</summary>
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? Rows[rowHandle] : null;

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            object row = GetRow(rowHandle);
            return row == null || column == null ? null : TypeDescriptor.GetProperties(row).Find(column.FieldName, true)?.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => column.RealColumnEdit.GetDisplayText(GetRowCellValue(rowHandle, column));

        public int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                if (_focusedRowHandle == value)
                    return;
                int previous = _focusedRowHandle;
                _focusedRowHandle = value;
                if (GridControl != null && IsValidRowHandle(value) && value < GridControl.Rows.Count)
                    GridControl.CurrentCell = GridControl.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, value));
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        internal void OnColumnsChanged()
        {
            if (GridControl != null && GridControl.MainView == this && !IsLockUpdate)
                GridControl.SyncColumns();
        }

        internal virtual void OnDataSourceChanged()
        {
            if (!IsValidRowHandle(_focusedRowHandle))
                _focusedRowHandle = DataRowCount > 0 ? 0 : GridControl.InvalidRowHandle;
        }

        public override void EndUpdate()
        {
            base.EndUpdate();
            if (!IsLockUpdate)
                OnColumnsChanged();
        }
    }
}
