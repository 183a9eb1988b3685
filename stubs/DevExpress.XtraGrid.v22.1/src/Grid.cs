// Stand-in for DevExpress.XtraGrid (DevExpress's Windows Forms grid). The grid control is a
// Windows Forms data grid in virtual mode that shows the rows of its DataSource (a list) through
// its main view; the view holds the columns, the focused row and column, the in-place editor and
// the events the suite handles. A column that is not bound to a field gets and sets its values
// through CustomUnboundColumnData. A row handle is the row's index in the data source (no grouping
// or filtering is applied). Only the members the suite calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridControl : DataGridView
    {
        private GridView _mainView;
        private IList _dataSource;
        private bool _refreshing;

        public GridControl()
        {
            VirtualMode = true;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value as GridView;
                if (_mainView != null)
                    _mainView.GridControl = this;
            }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public new object DataSource
        {
            get => _dataSource;
            set => _dataSource = value as IList;
        }

        internal int DataRowCount => _dataSource?.Count ?? 0;

        internal object GetDataRow(int index) => index >= 0 && index < DataRowCount ? _dataSource[index] : null;

        /// <summary>Shows the data source's rows again, with the main view's visible columns.</summary>
        public void RefreshDataSource()
        {
            if (_mainView == null)
                return;
            _refreshing = true;
            try
            {
                var visible = _mainView.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
                Rows.Clear();
                Columns.Clear();
                foreach (GridColumn column in visible)
                    Columns.Add(new DataGridViewTextBoxColumn { Name = column.Name ?? column.FieldName, HeaderText = column.Caption, Width = Math.Max(column.Width, 5), Tag = column });
                if (Columns.Count > 0)
                    RowCount = DataRowCount;
            }
            finally
            {
                _refreshing = false;
            }
            _mainView.OnDataRefreshed();
            Invalidate();
        }

        internal void ShowFocusedRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < RowCount && Columns.Count > 0 && (CurrentCell == null || CurrentCell.RowIndex != rowHandle))
            {
                _refreshing = true;
                try
                {
                    CurrentCell = Rows[rowHandle].Cells[0];
                }
                finally
                {
                    _refreshing = false;
                }
            }
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (_mainView != null && Columns[e.ColumnIndex].Tag is GridColumn column)
                e.Value = _mainView.GetRowCellValue(e.RowIndex, column);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (_mainView != null && e.RowIndex >= 0 && Columns[e.ColumnIndex].Tag is GridColumn column)
            {
                AppearanceObject appearance = _mainView.GetRowCellAppearance(e.RowIndex, column);
                if (appearance.Options.UseForeColor)
                    e.CellStyle.ForeColor = appearance.ForeColor;
                if (appearance.Options.UseBackColor)
                    e.CellStyle.BackColor = appearance.BackColor;
            }
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (!_refreshing && _mainView != null && CurrentCell != null)
            {
                _mainView.FocusedColumn = Columns[CurrentCell.ColumnIndex].Tag as GridColumn;
                _mainView.FocusedRowHandle = CurrentCell.RowIndex;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            _mainView?.RaiseKeyDown(e);
            if (!e.Handled)
                base.OnKeyDown(e);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowIncrementalSearch { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool TabStop { get; set; } = true;
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
    }

    public class GridColumn : Component
    {
        private bool _visible;

        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int VisibleIndex { get; set; } = -1;
        public RepositoryItem ColumnEdit { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public FixedStyle Fixed { get; set; }
        public XtraGrid.ColumnSortMode SortMode { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();

        /// <summary>A column is shown when it is visible; making it visible puts it last unless it has a place.</summary>
        public bool Visible
        {
            get => _visible && VisibleIndex >= 0;
            set
            {
                _visible = value;
                if (value && VisibleIndex < 0)
                    VisibleIndex = int.MaxValue;
            }
        }

        /// <summary>The width the caption needs.</summary>
        public int GetBestWidth() => TextRenderer.MeasureText(Caption ?? string.Empty, AppearanceCell.Font).Width + 10;

        public void Resize(int newWidth) => Width = Math.Max(MinWidth, newWidth);
    }

    public class GridColumnCollection : List<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName || c.Name == fieldName);
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : List<GridColumnSortInfo>
    {
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public GridControl GridControl { get; set; }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public abstract class ColumnView : BaseView
    {
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Asks for (IsGetData) or hands on (IsSetData) the value of an unbound column in a data source row.</summary>
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridViewAppearances
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }

    public class OptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
        public bool AutoUpdateTotalSummary { get; set; } = true;
        public EditorShowMode EditorShowMode { get; set; }
        public bool ImmediateUpdateRowPosition { get; set; } = true;
        public bool KeepGroupExpandedOnSorting { get; set; } = true;
    }

    public class OptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class OptionsDetail
    {
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
    }

    public class OptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public class OptionsHint
    {
        public bool ShowFooterHints { get; set; } = true;
    }

    public class OptionsLayoutColumns
    {
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
        public bool StoreLayout { get; set; } = true;
    }

    public class OptionsLayout
    {
        public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
        public bool StoreDataSettings { get; set; } = true;
        public bool StoreVisualOptions { get; set; } = true;
    }

    public class OptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public class OptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
        public bool UseOfficePageNavigation { get; set; } = true;
        public bool UseTabKey { get; set; } = true;
    }

    public class OptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool RowAutoHeight { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public DefaultBoolean ShowPreviewRowLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>What a column header is drawn from: its elements (such as the sort glyph), appearance and caption bounds.</summary>
    public class ColumnHeaderDrawInfo
    {
        public List<DrawElementInfo> InnerElements { get; } = new List<DrawElementInfo>();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public Rectangle CaptionRect { get; set; }
    }

    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GridColumn column, ColumnHeaderDrawInfo info)
        {
            Column = column;
            Info = info;
        }

        public GridColumn Column { get; }
        public ColumnHeaderDrawInfo Info { get; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class GridView : ColumnView
    {
        private int _focusedRowHandle = int.MinValue;
        private int _dataUpdates;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();
        public OptionsCustomization OptionsCustomization { get; } = new OptionsCustomization();
        public OptionsDetail OptionsDetail { get; } = new OptionsDetail();
        public OptionsFilter OptionsFilter { get; } = new OptionsFilter();
        public OptionsHint OptionsHint { get; } = new OptionsHint();
        public OptionsLayout OptionsLayout { get; } = new OptionsLayout();
        public OptionsMenu OptionsMenu { get; } = new OptionsMenu();
        public OptionsNavigation OptionsNavigation { get; } = new OptionsNavigation();
        public OptionsView OptionsView { get; } = new OptionsView();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int ColumnPanelRowHeight { get; set; } = -1;
        public bool SynchronizeClones { get; set; } = true;
        public bool ActiveFilterEnabled { get; set; } = true;
        public string ActiveFilterString { get; set; } = string.Empty;
        public GridColumn FocusedColumn { get; set; }

        /// <summary>The in-place editor open on the focused cell, or null.</summary>
        public Control ActiveEditor { get; private set; }

        public bool IsEditing => ActiveEditor != null;

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event RowCellStyleEventHandler RowCellStyle;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event KeyEventHandler KeyDown;

        private int RowCount => GridControl?.DataRowCount ?? 0;

        public int FocusedRowHandle
        {
            get => _focusedRowHandle;
            set
            {
                int handle = value >= 0 && value < RowCount ? value : (RowCount > 0 && value >= RowCount ? RowCount - 1 : int.MinValue);
                if (handle == _focusedRowHandle)
                    return;
                HideEditor();
                int previous = _focusedRowHandle;
                _focusedRowHandle = handle;
                GridControl?.ShowFocusedRow(handle);
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
            }
        }

        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);

        public int GetRowHandle(int dataSourceIndex) => dataSourceIndex >= 0 && dataSourceIndex < RowCount ? dataSourceIndex : int.MinValue;

        public int GetVisibleRowHandle(int visibleIndex) => GetRowHandle(visibleIndex);

        public int GetDataSourceRowIndex(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount ? rowHandle : -1;

        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);

        public object GetRow(int rowHandle) => GridControl?.GetDataRow(rowHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null || rowHandle < 0 || rowHandle >= RowCount)
                return null;
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                var e = new CustomColumnDataEventArgs(column, rowHandle, null, true);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            object row = GetRow(rowHandle);
            return row == null || string.IsNullOrEmpty(column.FieldName) ? null : TypeDescriptor.GetProperties(row)[column.FieldName]?.GetValue(row);
        }

        internal void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || rowHandle < 0 || rowHandle >= RowCount)
                return;
            if (column.UnboundType != UnboundColumnType.Bound)
            {
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, rowHandle, value, false));
            }
            else
            {
                object row = GetRow(rowHandle);
                PropertyDescriptor property = row == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
                property?.SetValue(row, value);
            }
            GridControl?.InvalidateRow(rowHandle);
        }

        internal AppearanceObject GetRowCellAppearance(int rowHandle, GridColumn column)
        {
            var appearance = new AppearanceObject();
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
            return appearance;
        }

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
            var e = new BaseContainerValidateEditorEventArgs(((TextEdit)ActiveEditor).EditValue);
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

        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.RowCount)
                GridControl.FirstDisplayedScrollingRowIndex = rowHandle;
        }

        public bool CanResizeColumn(GridColumn column) => OptionsCustomization.AllowColumnResizing && column.OptionsColumn.AllowSize;

        public void ClearSorting() => SortInfo.Clear();

        public void BeginDataUpdate() => _dataUpdates++;

        public void EndDataUpdate()
        {
            if (_dataUpdates > 0 && --_dataUpdates == 0)
                GridControl?.RefreshDataSource();
        }

        public void Focus() => GridControl?.Focus();

        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);

        /// <summary>After the rows are shown again the focused row stays within them.</summary>
        internal void OnDataRefreshed()
        {
            if (_focusedRowHandle >= RowCount || (_focusedRowHandle < 0 && RowCount > 0))
                FocusedRowHandle = RowCount > 0 ? Math.Min(Math.Max(_focusedRowHandle, 0), RowCount - 1) : int.MinValue;
            else
                GridControl?.ShowFocusedRow(_focusedRowHandle);
        }

    }
}
