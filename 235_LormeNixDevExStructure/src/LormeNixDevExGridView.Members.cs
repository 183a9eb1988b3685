using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// The grid view's options, rows, groups, selection, editing, layout and events, handed on to the DevExpress
    /// GridView it wraps. Option objects, columns and hit infos come back in their LormeNix wrappers; events are raised
    /// with this wrapper as the sender and the LormeNix form of their arguments.
    /// </summary>
    public sealed partial class LormeNixDevExGridView
    {
        private bool _groupExpanding;

        public string Name
        {
            get { return _wrappedGridView.Name; }
            set { _wrappedGridView.Name = value; }
        }

        /// <summary>
        /// The list the view shows: the grid control's data source, or a detail view's related rows.
        /// </summary>
        public object DataSource => _wrappedGridView.DataSource;

        public LormeNixDevExGridOptionsView OptionsView => new LormeNixDevExGridOptionsView(_wrappedGridView.OptionsView);

        public LormeNixDevExGridOptionsBehavior OptionsBehavior => new LormeNixDevExGridOptionsBehavior(_wrappedGridView.OptionsBehavior);

        public LormeNixDevExColumnViewOptionsFilter OptionsFilter => new LormeNixDevExColumnViewOptionsFilter(_wrappedGridView.OptionsFilter);

        public LormeNixDevExGridOptionsSelection OptionsSelection => new LormeNixDevExGridOptionsSelection(_wrappedGridView.OptionsSelection);

        public LormeNixDevExGridOptionsDetail OptionsDetail => new LormeNixDevExGridOptionsDetail(_wrappedGridView.OptionsDetail);

        public LormeNixDevExGridOptionsNavigation OptionsNavigation => new LormeNixDevExGridOptionsNavigation(_wrappedGridView.OptionsNavigation);

        public LormeNixDevExOptionsLayoutGrid OptionsLayout => new LormeNixDevExOptionsLayoutGrid(_wrappedGridView.OptionsLayout);

        public LormeNixDevExGridViewOptionsFind OptionsFind => new LormeNixDevExGridViewOptionsFind(_wrappedGridView.OptionsFind);

        public LormeNixDevExGridViewAppearances Appearance => new LormeNixDevExGridViewAppearances(_wrappedGridView.Appearance);

        /// <summary>
        /// The appearances the view is painted with.
        /// </summary>
        public LormeNixDevExGridViewAppearances PaintAppearance => new LormeNixDevExGridViewAppearances(_wrappedGridView.PaintAppearance);

        public LormeNixDevDrawFocusRectStyle FocusRectStyle
        {
            get { return _wrappedGridView.FocusRectStyle.ConvertFromDevExpress(); }
            set { _wrappedGridView.FocusRectStyle = value.ConvertFromLormeNix(); }
        }

        public LormeNixDevExTabHeaderLocation DetailTabHeaderLocation
        {
            get { return _wrappedGridView.DetailTabHeaderLocation.ConvertFromDevExpress(); }
            set { _wrappedGridView.DetailTabHeaderLocation = value.ConvertFromLormeNix(); }
        }

        public LormeNixDevExScrollVisibility HorzScrollVisibility
        {
            get { return _wrappedGridView.HorzScrollVisibility.ConvertFromDevExpress(); }
            set { _wrappedGridView.HorzScrollVisibility = value.ConvertFromLormeNix(); }
        }

        public LormeNixDevExScrollVisibility VertScrollVisibility
        {
            get { return _wrappedGridView.VertScrollVisibility.ConvertFromDevExpress(); }
            set { _wrappedGridView.VertScrollVisibility = value.ConvertFromLormeNix(); }
        }

        public int LevelIndent
        {
            get { return _wrappedGridView.LevelIndent; }
            set { _wrappedGridView.LevelIndent = value; }
        }

        public int GroupRowHeight
        {
            get { return _wrappedGridView.GroupRowHeight; }
            set { _wrappedGridView.GroupRowHeight = value; }
        }

        /// <summary>
        /// The focused column; null when none is focused. Setting null takes the focus off the columns.
        /// </summary>
        public LormeNixDevExGridColumn FocusedColumn
        {
            get { return _wrappedGridView.FocusedColumn.ToLormeNix(); }
            set { _wrappedGridView.FocusedColumn = value?.WrappedGridColumn; }
        }

        public LormeNixDevExGridColumnReadOnlyCollection GroupedColumns => new LormeNixDevExGridColumnReadOnlyCollection(_wrappedGridView.GroupedColumns);

        public LormeNixDevExGridGroupSummaryItemCollection GroupSummary => new LormeNixDevExGridGroupSummaryItemCollection(_wrappedGridView.GroupSummary);

        public LormeNixDevExGroupSummarySortInfoCollection GroupSummarySortInfo => new LormeNixDevExGroupSummarySortInfoCollection(_wrappedGridView.GroupSummarySortInfo);

        public LormeNixDevExGridColumnSortInfoCollection SortInfo => new LormeNixDevExGridColumnSortInfoCollection(_wrappedGridView.SortInfo);

        public int GroupCount => _wrappedGridView.GroupCount;

        /// <summary>
        /// True while this wrapper expands or collapses group rows, so a layout handler can tell such a change
        /// from one the user made to the layout.
        /// </summary>
        public bool GroupExpanding => _groupExpanding;

        private void ExpandingGroups(Action change)
        {
            bool wasExpanding = _groupExpanding;
            _groupExpanding = true;
            try
            {
                change();
            }
            finally
            {
                _groupExpanding = wasExpanding;
            }
        }

        #region Rows

        /// <summary>
        /// The number of rows shown: group rows and the data rows of expanded groups.
        /// </summary>
        public int RowCount => _wrappedGridView.RowCount;

        public int SelectedRowsCount => _wrappedGridView.SelectedRowsCount;

        public int GetRowHandle(int dataSourceIndex) => _wrappedGridView.GetRowHandle(dataSourceIndex);

        public int GetVisibleRowHandle(int visibleIndex) => _wrappedGridView.GetVisibleRowHandle(visibleIndex);

        public int GetNextVisibleRow(int rowVisibleIndex) => _wrappedGridView.GetNextVisibleRow(rowVisibleIndex);

        /// <summary>
        /// The data row at a handle when the view shows a DataTable's rows; null otherwise.
        /// </summary>
        public DataRow GetDataRow(int rowHandle) => (_wrappedGridView.GetRow(rowHandle) as DataRowView)?.Row ?? _wrappedGridView.GetRow(rowHandle) as DataRow;

        public object GetRowCellValue(int rowHandle, LormeNixDevExGridColumn column) => _wrappedGridView.GetRowCellValue(rowHandle, column?.WrappedGridColumn);

        public string GetRowCellDisplayText(int rowHandle, LormeNixDevExGridColumn column) => _wrappedGridView.GetRowCellDisplayText(rowHandle, column.WrappedGridColumn);

        public string GetRowFooterCellText(int rowHandle, LormeNixDevExGridColumn column) => _wrappedGridView.GetRowFooterCellText(rowHandle, column.WrappedGridColumn);

        public bool IsGroupRow(int rowHandle) => _wrappedGridView.IsGroupRow(rowHandle);

        public int GetRowLevel(int rowHandle) => _wrappedGridView.GetRowLevel(rowHandle);

        public object GetGroupRowValue(int rowHandle) => _wrappedGridView.GetGroupRowValue(rowHandle);

        public string GetGroupRowDisplayText(int rowHandle) => _wrappedGridView.GetGroupRowDisplayText(rowHandle);

        public int GetChildRowCount(int rowHandle) => _wrappedGridView.GetChildRowCount(rowHandle);

        public int GetChildRowHandle(int rowHandle, int childIndex) => _wrappedGridView.GetChildRowHandle(rowHandle, childIndex);

        public int GetParentRowHandle(int rowHandle) => _wrappedGridView.GetParentRowHandle(rowHandle);

        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) => _wrappedGridView.GetDataRowHandleByGroupRowHandle(groupRowHandle);

        public bool GetRowExpanded(int rowHandle) => _wrappedGridView.GetRowExpanded(rowHandle);

        public void SetRowExpanded(int rowHandle, bool expanded)
        {
            ExpandingGroups(() => _wrappedGridView.SetRowExpanded(rowHandle, expanded));
        }

        public void CollapseGroupRow(int rowHandle)
        {
            ExpandingGroups(() => _wrappedGridView.CollapseGroupRow(rowHandle));
        }

        public void ExpandAllGroups()
        {
            ExpandingGroups(_wrappedGridView.ExpandAllGroups);
        }

        public void CollapseAllGroups()
        {
            ExpandingGroups(_wrappedGridView.CollapseAllGroups);
        }

        public LormeNixDevExRowVisibleState IsRowVisible(int rowHandle) => _wrappedGridView.IsRowVisible(rowHandle).ConvertFromDevExpress();

        /// <summary>
        /// Expands the groups above the row and scrolls to it.
        /// </summary>
        public void MakeRowVisible(int rowHandle)
        {
            ExpandingGroups(() => _wrappedGridView.MakeRowVisible(rowHandle));
        }

        #endregion

        #region Master-detail

        public int GetRelationCount(int rowHandle) => _wrappedGridView.GetRelationCount(rowHandle);

        public bool GetMasterRowExpandedEx(int rowHandle, int relationIndex) => _wrappedGridView.GetMasterRowExpandedEx(rowHandle, relationIndex);

        public void SetMasterRowExpandedEx(int rowHandle, int relationIndex, bool expand)
        {
            _wrappedGridView.SetMasterRowExpandedEx(rowHandle, relationIndex, expand);
        }

        /// <summary>
        /// The open detail view of a master row's relation; null while the detail is closed.
        /// </summary>
        public LormeNixDevExGridView GetDetailView(int rowHandle, int relationIndex) => _wrappedGridView.GetDetailView(rowHandle, relationIndex).ToLormeNix();

        #endregion

        #region Selection

        public int[] GetSelectedRows() => _wrappedGridView.GetSelectedRows();

        public bool IsRowSelected(int rowHandle) => _wrappedGridView.IsRowSelected(rowHandle);

        public void SelectRow(int rowHandle)
        {
            _wrappedGridView.SelectRow(rowHandle);
        }

        public void UnselectRow(int rowHandle)
        {
            _wrappedGridView.UnselectRow(rowHandle);
        }

        public void SelectAll()
        {
            _wrappedGridView.SelectAll();
        }

        public void ClearSelection()
        {
            _wrappedGridView.ClearSelection();
        }

        /// <summary>
        /// Each BeginSelection needs its EndSelection; CustomSelectionChanged is raised once, at the last one.
        /// </summary>
        public void BeginSelection()
        {
            _wrappedGridView.BeginSelection();
        }

        public void EndSelection()
        {
            _wrappedGridView.EndSelection();
        }

        #endregion

        #region Updates and editing

        public void BeginInit()
        {
            _wrappedGridView.BeginInit();
        }

        public void EndInit()
        {
            _wrappedGridView.EndInit();
        }

        public void BeginUpdate()
        {
            _wrappedGridView.BeginUpdate();
        }

        public void EndUpdate()
        {
            _wrappedGridView.EndUpdate();
        }

        public void BeginDataUpdate()
        {
            _wrappedGridView.BeginDataUpdate();
        }

        public void EndDataUpdate()
        {
            _wrappedGridView.EndDataUpdate();
        }

        public void Focus()
        {
            _wrappedGridView.Focus();
        }

        public bool IsEditing => _wrappedGridView.IsEditing;

        /// <summary>
        /// True while an in-place editor is open on the focused cell.
        /// </summary>
        public bool HasEditorActive => _wrappedGridView.ActiveEditor != null;

        public void ShowEditor()
        {
            _wrappedGridView.ShowEditor();
        }

        public void HideEditor()
        {
            _wrappedGridView.HideEditor();
        }

        /// <summary>
        /// Posts the open editor's value to the cell; false when the view refuses the value.
        /// </summary>
        public bool LormeNixPostEditor() => _wrappedGridView.PostEditor();

        public void UpdateSummary()
        {
            _wrappedGridView.UpdateSummary();
        }

        #endregion

        #region Find panel

        public string FindFilterText => _wrappedGridView.FindFilterText;

        public void ApplyFindFilter(string filter)
        {
            _wrappedGridView.ApplyFindFilter(filter);
        }

        public void ShowFindPanel()
        {
            _wrappedGridView.ShowFindPanel();
        }

        #endregion

        #region Layout

        public LormeNixDevExGridHitInfo CalcHitInfo(Point point) => new LormeNixDevExGridHitInfo(_wrappedGridView.CalcHitInfo(point));

        public LormeNixDevExGridViewInfo GetViewInfo() => new LormeNixDevExGridViewInfo(this);

        public void SaveLayoutToStream(Stream stream)
        {
            _wrappedGridView.SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            _wrappedGridView.RestoreLayoutFromStream(stream);
        }

        public void RestoreLayoutFromStream(Stream stream, LormeNixDevExOptionsLayoutGrid options)
        {
            _wrappedGridView.RestoreLayoutFromStream(stream, options.WrappedGrid);
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            _wrappedGridView.SaveLayoutToXml(xmlFile);
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            _wrappedGridView.RestoreLayoutFromXml(xmlFile);
        }

        public void RestoreLayoutFromXml(string xmlFile, LormeNixDevExOptionsLayoutGrid options)
        {
            _wrappedGridView.RestoreLayoutFromXml(xmlFile, options.WrappedGrid);
        }

        public void BestFitColumns()
        {
            _wrappedGridView.BestFitColumns();
        }

        /// <summary>
        /// Fits the columns to their content once the rows have come: the first try after initialWaitInMs, then
        /// again at that interval until the view has rows, and at the latest after maximumWaitInMs.
        /// </summary>
        public void BestFit(int initialWaitInMs, int maximumWaitInMs)
        {
            int interval = Math.Max(1, initialWaitInMs);
            int waited = 0;
            var timer = new Timer { Interval = interval };
            timer.Tick += (sender, e) =>
            {
                waited += interval;
                if (_wrappedGridView.DataRowCount == 0 && waited < maximumWaitInMs)
                    return;
                timer.Stop();
                timer.Dispose();
                _wrappedGridView.BestFitColumns();
            };
            timer.Start();
        }

        #endregion

        #region Events

        private LormeNixDevExCellValueChangedEventHandler _customCellValueChanged;

        /// <summary>
        /// A cell's value was changed through the view. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCellValueChangedEventHandler CustomCellValueChanged
        {
            add
            {
                if (_customCellValueChanged == null)
                    _wrappedGridView.CellValueChanged += InternalCustomCellValueChanged;
                _customCellValueChanged += value;
            }
            remove
            {
                _customCellValueChanged -= value;
                if (_customCellValueChanged == null)
                    _wrappedGridView.CellValueChanged -= InternalCustomCellValueChanged;
            }
        }

        private void InternalCustomCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            _customCellValueChanged?.Invoke(this, new LormeNixDevExCellValueChangedEventArgs(e));
        }

        private LormeNixDevExCustomColumnDisplayTextEventHandler _customColumnDisplayText;

        /// <summary>
        /// Handlers give a cell its shown text; hooked only while one is set, so cells keep their editor's text otherwise. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomColumnDisplayTextEventHandler CustomColumnDisplayText
        {
            add
            {
                if (_customColumnDisplayText == null)
                    _wrappedGridView.CustomColumnDisplayText += InternalCustomColumnDisplayText;
                _customColumnDisplayText += value;
            }
            remove
            {
                _customColumnDisplayText -= value;
                if (_customColumnDisplayText == null)
                    _wrappedGridView.CustomColumnDisplayText -= InternalCustomColumnDisplayText;
            }
        }

        private void InternalCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            _customColumnDisplayText?.Invoke(this, new LormeNixDevExCustomColumnDisplayTextEventArgs(e));
        }

        private EventHandler _customColumnFilterChanged;

        /// <summary>
        /// The view's filter changed. The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomColumnFilterChanged
        {
            add
            {
                if (_customColumnFilterChanged == null)
                    _wrappedGridView.ColumnFilterChanged += InternalCustomColumnFilterChanged;
                _customColumnFilterChanged += value;
            }
            remove
            {
                _customColumnFilterChanged -= value;
                if (_customColumnFilterChanged == null)
                    _wrappedGridView.ColumnFilterChanged -= InternalCustomColumnFilterChanged;
            }
        }

        private void InternalCustomColumnFilterChanged(object sender, System.EventArgs e)
        {
            _customColumnFilterChanged?.Invoke(this, e);
        }

        private LormeNixDevExCustomColumnSortEventHandler _customColumnSort;

        /// <summary>
        /// Handlers compare two rows of a column sorted in custom mode. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomColumnSortEventHandler CustomColumnSort
        {
            add
            {
                if (_customColumnSort == null)
                    _wrappedGridView.CustomColumnSort += InternalCustomColumnSort;
                _customColumnSort += value;
            }
            remove
            {
                _customColumnSort -= value;
                if (_customColumnSort == null)
                    _wrappedGridView.CustomColumnSort -= InternalCustomColumnSort;
            }
        }

        private void InternalCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            _customColumnSort?.Invoke(this, new LormeNixDevExCustomColumnSortEventArgs(e));
        }

        private LormeNixDevExCustomSummaryCalculateEventHandler _customCustomSummaryCalculate;

        /// <summary>
        /// Handlers compute the custom summaries: start, each row, finalize. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomSummaryCalculateEventHandler CustomCustomSummaryCalculate
        {
            add
            {
                if (_customCustomSummaryCalculate == null)
                    _wrappedGridView.CustomSummaryCalculate += InternalCustomCustomSummaryCalculate;
                _customCustomSummaryCalculate += value;
            }
            remove
            {
                _customCustomSummaryCalculate -= value;
                if (_customCustomSummaryCalculate == null)
                    _wrappedGridView.CustomSummaryCalculate -= InternalCustomCustomSummaryCalculate;
            }
        }

        private void InternalCustomCustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            _customCustomSummaryCalculate?.Invoke(this, new LormeNixDevExCustomSummaryEventArgs(e));
        }

        private EventHandler _customDisposed;

        /// <summary>
        /// The view was disposed. The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomDisposed
        {
            add
            {
                if (_customDisposed == null)
                    _wrappedGridView.Disposed += InternalCustomDisposed;
                _customDisposed += value;
            }
            remove
            {
                _customDisposed -= value;
                if (_customDisposed == null)
                    _wrappedGridView.Disposed -= InternalCustomDisposed;
            }
        }

        private void InternalCustomDisposed(object sender, System.EventArgs e)
        {
            _customDisposed?.Invoke(this, e);
        }

        private EventHandler _customDoubleClick;

        /// <summary>
        /// The view was double-clicked. The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomDoubleClick
        {
            add
            {
                if (_customDoubleClick == null)
                    _wrappedGridView.DoubleClick += InternalCustomDoubleClick;
                _customDoubleClick += value;
            }
            remove
            {
                _customDoubleClick -= value;
                if (_customDoubleClick == null)
                    _wrappedGridView.DoubleClick -= InternalCustomDoubleClick;
            }
        }

        private void InternalCustomDoubleClick(object sender, System.EventArgs e)
        {
            _customDoubleClick?.Invoke(this, e);
        }

        private LormeNixDevExRowObjectCustomDrawEventHandler _customDrawGroupRow;

        /// <summary>
        /// Handlers draw a group row. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExRowObjectCustomDrawEventHandler CustomDrawGroupRow
        {
            add
            {
                if (_customDrawGroupRow == null)
                    _wrappedGridView.CustomDrawGroupRow += InternalCustomDrawGroupRow;
                _customDrawGroupRow += value;
            }
            remove
            {
                _customDrawGroupRow -= value;
                if (_customDrawGroupRow == null)
                    _wrappedGridView.CustomDrawGroupRow -= InternalCustomDrawGroupRow;
            }
        }

        private void InternalCustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
        {
            _customDrawGroupRow?.Invoke(this, new LormeNixDevExRowObjectCustomDrawEventArgs(e));
        }

        private LormeNixDevExCustomDrawRowIndicator _customDrawRowIndicator;

        /// <summary>
        /// Handlers draw a row's indicator cell. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomDrawRowIndicator CustomDrawRowIndicator
        {
            add
            {
                if (_customDrawRowIndicator == null)
                    _wrappedGridView.CustomDrawRowIndicator += InternalCustomDrawRowIndicator;
                _customDrawRowIndicator += value;
            }
            remove
            {
                _customDrawRowIndicator -= value;
                if (_customDrawRowIndicator == null)
                    _wrappedGridView.CustomDrawRowIndicator -= InternalCustomDrawRowIndicator;
            }
        }

        private void InternalCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            _customDrawRowIndicator?.Invoke(this, new LormeNixDevExRowIndicatorCustomDrawEventArgs(e));
        }

        private LormeNixDevExCustomFilterDialogEventHandler _customFilterDialog;

        /// <summary>
        /// Handlers show their own filter dialog for a column. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomFilterDialogEventHandler CustomFilterDialog
        {
            add
            {
                if (_customFilterDialog == null)
                    _wrappedGridView.CustomFilterDialog += InternalCustomFilterDialog;
                _customFilterDialog += value;
            }
            remove
            {
                _customFilterDialog -= value;
                if (_customFilterDialog == null)
                    _wrappedGridView.CustomFilterDialog -= InternalCustomFilterDialog;
            }
        }

        private void InternalCustomFilterDialog(object sender, CustomFilterDialogEventArgs e)
        {
            _customFilterDialog?.Invoke(this, new LormeNixDevExCustomFilterDialogEventArgs(e));
        }

        private LormeNixDevExCustomFilterEditorCreatedEventHandler _customFilterEditorCreated;

        /// <summary>
        /// The view's filter editor was made, before it is shown. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomFilterEditorCreatedEventHandler CustomFilterEditorCreated
        {
            add
            {
                if (_customFilterEditorCreated == null)
                    _wrappedGridView.FilterEditorCreated += InternalCustomFilterEditorCreated;
                _customFilterEditorCreated += value;
            }
            remove
            {
                _customFilterEditorCreated -= value;
                if (_customFilterEditorCreated == null)
                    _wrappedGridView.FilterEditorCreated -= InternalCustomFilterEditorCreated;
            }
        }

        private void InternalCustomFilterEditorCreated(object sender, FilterControlEventArgs e)
        {
            _customFilterEditorCreated?.Invoke(this, new LormeNixDevExFilterControlEventArgs(e));
        }

        private LormeNixDevExCustomGroupRowExpanding _customGroupRowExpanding;

        /// <summary>
        /// A group row is about to expand; handlers may refuse it. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomGroupRowExpanding CustomGroupRowExpanding
        {
            add
            {
                if (_customGroupRowExpanding == null)
                    _wrappedGridView.GroupRowExpanding += InternalCustomGroupRowExpanding;
                _customGroupRowExpanding += value;
            }
            remove
            {
                _customGroupRowExpanding -= value;
                if (_customGroupRowExpanding == null)
                    _wrappedGridView.GroupRowExpanding -= InternalCustomGroupRowExpanding;
            }
        }

        private void InternalCustomGroupRowExpanding(object sender, RowAllowEventArgs e)
        {
            _customGroupRowExpanding?.Invoke(this, new LormeNixDevExRowAllowEventArgs(e));
        }

        private KeyPressEventHandler _customKeyPress;

        /// <summary>
        /// A key was pressed in the view. The sender is this wrapper.
        /// </summary>
        public event KeyPressEventHandler CustomKeyPress
        {
            add
            {
                if (_customKeyPress == null)
                    _wrappedGridView.KeyPress += InternalCustomKeyPress;
                _customKeyPress += value;
            }
            remove
            {
                _customKeyPress -= value;
                if (_customKeyPress == null)
                    _wrappedGridView.KeyPress -= InternalCustomKeyPress;
            }
        }

        private void InternalCustomKeyPress(object sender, KeyPressEventArgs e)
        {
            _customKeyPress?.Invoke(this, e);
        }

        private KeyEventHandler _customKeyUp;

        /// <summary>
        /// A key was released in the view. The sender is this wrapper.
        /// </summary>
        public event KeyEventHandler CustomKeyUp
        {
            add
            {
                if (_customKeyUp == null)
                    _wrappedGridView.KeyUp += InternalCustomKeyUp;
                _customKeyUp += value;
            }
            remove
            {
                _customKeyUp -= value;
                if (_customKeyUp == null)
                    _wrappedGridView.KeyUp -= InternalCustomKeyUp;
            }
        }

        private void InternalCustomKeyUp(object sender, KeyEventArgs e)
        {
            _customKeyUp?.Invoke(this, e);
        }

        private EventHandler _customLayout;

        /// <summary>
        /// The view's layout changed (columns moved, sized, restored). The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomLayout
        {
            add
            {
                if (_customLayout == null)
                    _wrappedGridView.Layout += InternalCustomLayout;
                _customLayout += value;
            }
            remove
            {
                _customLayout -= value;
                if (_customLayout == null)
                    _wrappedGridView.Layout -= InternalCustomLayout;
            }
        }

        private void InternalCustomLayout(object sender, System.EventArgs e)
        {
            _customLayout?.Invoke(this, e);
        }

        private MouseEventHandler _customMouseDown;

        /// <summary>
        /// A mouse button went down over the view. The sender is this wrapper.
        /// </summary>
        public event MouseEventHandler CustomMouseDown
        {
            add
            {
                if (_customMouseDown == null)
                    _wrappedGridView.MouseDown += InternalCustomMouseDown;
                _customMouseDown += value;
            }
            remove
            {
                _customMouseDown -= value;
                if (_customMouseDown == null)
                    _wrappedGridView.MouseDown -= InternalCustomMouseDown;
            }
        }

        private void InternalCustomMouseDown(object sender, MouseEventArgs e)
        {
            _customMouseDown?.Invoke(this, e);
        }

        private MouseEventHandler _customMouseMove;

        /// <summary>
        /// The mouse moved over the view. The sender is this wrapper.
        /// </summary>
        public event MouseEventHandler CustomMouseMove
        {
            add
            {
                if (_customMouseMove == null)
                    _wrappedGridView.MouseMove += InternalCustomMouseMove;
                _customMouseMove += value;
            }
            remove
            {
                _customMouseMove -= value;
                if (_customMouseMove == null)
                    _wrappedGridView.MouseMove -= InternalCustomMouseMove;
            }
        }

        private void InternalCustomMouseMove(object sender, MouseEventArgs e)
        {
            _customMouseMove?.Invoke(this, e);
        }

        private MouseEventHandler _customMouseUp;

        /// <summary>
        /// A mouse button went up over the view. The sender is this wrapper.
        /// </summary>
        public event MouseEventHandler CustomMouseUp
        {
            add
            {
                if (_customMouseUp == null)
                    _wrappedGridView.MouseUp += InternalCustomMouseUp;
                _customMouseUp += value;
            }
            remove
            {
                _customMouseUp -= value;
                if (_customMouseUp == null)
                    _wrappedGridView.MouseUp -= InternalCustomMouseUp;
            }
        }

        private void InternalCustomMouseUp(object sender, MouseEventArgs e)
        {
            _customMouseUp?.Invoke(this, e);
        }

        private MouseEventHandler _customMouseWheel;

        /// <summary>
        /// The mouse wheel turned over the view. The sender is this wrapper.
        /// </summary>
        public event MouseEventHandler CustomMouseWheel
        {
            add
            {
                if (_customMouseWheel == null)
                    _wrappedGridView.MouseWheel += InternalCustomMouseWheel;
                _customMouseWheel += value;
            }
            remove
            {
                _customMouseWheel -= value;
                if (_customMouseWheel == null)
                    _wrappedGridView.MouseWheel -= InternalCustomMouseWheel;
            }
        }

        private void InternalCustomMouseWheel(object sender, MouseEventArgs e)
        {
            _customMouseWheel?.Invoke(this, e);
        }

        private LormeNixDevExCustomPopupMenuShowingEventHandler _customPopupMenuShowing;

        /// <summary>
        /// The view's menu is about to show at a hit. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomPopupMenuShowingEventHandler CustomPopupMenuShowing
        {
            add
            {
                if (_customPopupMenuShowing == null)
                    _wrappedGridView.PopupMenuShowing += InternalCustomPopupMenuShowing;
                _customPopupMenuShowing += value;
            }
            remove
            {
                _customPopupMenuShowing -= value;
                if (_customPopupMenuShowing == null)
                    _wrappedGridView.PopupMenuShowing -= InternalCustomPopupMenuShowing;
            }
        }

        private void InternalCustomPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            _customPopupMenuShowing?.Invoke(this, new LormeNixDevExPopupMenuShowingEventArgs(e));
        }

        private LormeNixDevExCustomRowCellEditEventHandler _customRowCellEdit;

        /// <summary>
        /// Handlers choose a cell's editor. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomRowCellEditEventHandler CustomRowCellEdit
        {
            add
            {
                if (_customRowCellEdit == null)
                    _wrappedGridView.CustomRowCellEdit += InternalCustomRowCellEdit;
                _customRowCellEdit += value;
            }
            remove
            {
                _customRowCellEdit -= value;
                if (_customRowCellEdit == null)
                    _wrappedGridView.CustomRowCellEdit -= InternalCustomRowCellEdit;
            }
        }

        private void InternalCustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            _customRowCellEdit?.Invoke(this, new LormeNixDevExCustomRowCellEditEventArgs(e));
        }

        private LormeNixDevExCustomRowCellStyleEventHandler _customRowCellStyle;

        /// <summary>
        /// Handlers set a cell's look. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomRowCellStyleEventHandler CustomRowCellStyle
        {
            add
            {
                if (_customRowCellStyle == null)
                    _wrappedGridView.RowCellStyle += InternalCustomRowCellStyle;
                _customRowCellStyle += value;
            }
            remove
            {
                _customRowCellStyle -= value;
                if (_customRowCellStyle == null)
                    _wrappedGridView.RowCellStyle -= InternalCustomRowCellStyle;
            }
        }

        private void InternalCustomRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            _customRowCellStyle?.Invoke(this, new LormeNixDevExRowCellStyleEventArgs(e));
        }

        private LormeNixDevExCustomRowClickEventHandler _customRowClick;

        /// <summary>
        /// A row was clicked. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomRowClickEventHandler CustomRowClick
        {
            add
            {
                if (_customRowClick == null)
                    _wrappedGridView.RowClick += InternalCustomRowClick;
                _customRowClick += value;
            }
            remove
            {
                _customRowClick -= value;
                if (_customRowClick == null)
                    _wrappedGridView.RowClick -= InternalCustomRowClick;
            }
        }

        private void InternalCustomRowClick(object sender, RowClickEventArgs e)
        {
            _customRowClick?.Invoke(this, new LormeNixDevExRowClickEventArgs(e));
        }

        private EventHandler _customRowCountChange;

        /// <summary>
        /// The number of rows shown changed. The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomRowCountChange
        {
            add
            {
                if (_customRowCountChange == null)
                    _wrappedGridView.RowCountChanged += InternalCustomRowCountChange;
                _customRowCountChange += value;
            }
            remove
            {
                _customRowCountChange -= value;
                if (_customRowCountChange == null)
                    _wrappedGridView.RowCountChanged -= InternalCustomRowCountChange;
            }
        }

        private void InternalCustomRowCountChange(object sender, System.EventArgs e)
        {
            _customRowCountChange?.Invoke(this, e);
        }

        private LormeNixDevExCustomRowStyleEventHandler _customRowStyle;

        /// <summary>
        /// Handlers set a row's look. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExCustomRowStyleEventHandler CustomRowStyle
        {
            add
            {
                if (_customRowStyle == null)
                    _wrappedGridView.RowStyle += InternalCustomRowStyle;
                _customRowStyle += value;
            }
            remove
            {
                _customRowStyle -= value;
                if (_customRowStyle == null)
                    _wrappedGridView.RowStyle -= InternalCustomRowStyle;
            }
        }

        private void InternalCustomRowStyle(object sender, RowStyleEventArgs e)
        {
            _customRowStyle?.Invoke(this, new LormeNixDevExRowStyleEventArgs(e));
        }

        private LormeNixDevExSelectionChangedEventHandler _customSelectionChanged;

        /// <summary>
        /// The selected rows changed (once for a selection batch). The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExSelectionChangedEventHandler CustomSelectionChanged
        {
            add
            {
                if (_customSelectionChanged == null)
                    _wrappedGridView.SelectionChanged += InternalCustomSelectionChanged;
                _customSelectionChanged += value;
            }
            remove
            {
                _customSelectionChanged -= value;
                if (_customSelectionChanged == null)
                    _wrappedGridView.SelectionChanged -= InternalCustomSelectionChanged;
            }
        }

        private void InternalCustomSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _customSelectionChanged?.Invoke(this, new LormeNixDevExSelectionChangedEventArgs(e));
        }

        private EventHandler _customStartSorting;

        /// <summary>
        /// The view is about to sort its rows. The sender is this wrapper.
        /// </summary>
        public event EventHandler CustomStartSorting
        {
            add
            {
                if (_customStartSorting == null)
                    _wrappedGridView.StartSorting += InternalCustomStartSorting;
                _customStartSorting += value;
            }
            remove
            {
                _customStartSorting -= value;
                if (_customStartSorting == null)
                    _wrappedGridView.StartSorting -= InternalCustomStartSorting;
            }
        }

        private void InternalCustomStartSorting(object sender, System.EventArgs e)
        {
            _customStartSorting?.Invoke(this, e);
        }

        private LormeNixDevExColumnPositionChangedEventHandeler _columnPositionChanged;

        /// <summary>
        /// A column was moved to another place. The sender is this wrapper.
        /// </summary>
        public event LormeNixDevExColumnPositionChangedEventHandeler ColumnPositionChanged
        {
            add
            {
                if (_columnPositionChanged == null)
                    _wrappedGridView.ColumnPositionChanged += InternalColumnPositionChanged;
                _columnPositionChanged += value;
            }
            remove
            {
                _columnPositionChanged -= value;
                if (_columnPositionChanged == null)
                    _wrappedGridView.ColumnPositionChanged -= InternalColumnPositionChanged;
            }
        }

        private void InternalColumnPositionChanged(object sender, System.EventArgs e)
        {
            _columnPositionChanged?.Invoke(this, e);
        }
        #endregion
    }
}
