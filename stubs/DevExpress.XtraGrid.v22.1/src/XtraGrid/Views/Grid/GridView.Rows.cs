// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress.XtraGrid.v22.1), continued: group rows (negative
// row handles, one level per grouped column, expanded and collapsed), the find filter, group summaries, selection
// batches, master-detail views, the view's mouse and key events, its layout in streams, and its look options.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>A group row: the rows that share the value of one grouped column under their parent group.</summary>
        private sealed class GroupNode
        {
            public int Handle;
            public int Level;
            public GridColumn Column;
            public object Value;
            public GroupNode Parent;
            public readonly List<GroupNode> Groups = new List<GroupNode>();
            public readonly List<int> DataRows = new List<int>();

            public IEnumerable<int> AllDataRows => Groups.Count == 0 ? DataRows : Groups.SelectMany(g => g.AllDataRows);
        }

        private readonly HashSet<int> _expandedGroups = new HashSet<int>();
        private List<GroupNode> _groupRoots;
        private Dictionary<int, GroupNode> _groupsByHandle;
        private List<int> _visibleRows;
        private string _groupsKey;
        private int _selectionLocks;
        private bool _selectionChangedInBatch;
        private string _findFilterText = string.Empty;
        private readonly Dictionary<(int, int), GridView> _details = new Dictionary<(int, int), GridView>();
        private GridLevelNode _levelNode;

        /// <summary>The number of columns the rows are grouped by.</summary>
        public int GroupCount => GroupedColumns.Count;

        /// <summary>The indent of each group level, in pixels.</summary>
        public int LevelIndent { get; set; } = -1;

        /// <summary>The height of group rows; -1 for the default.</summary>
        public int GroupRowHeight { get; set; } = -1;

        public ScrollVisibility HorzScrollVisibility
        {
            get => _horzScrollVisibility;
            set
            {
                _horzScrollVisibility = value;
                UpdateScrollBars();
            }
        }

        private ScrollVisibility _horzScrollVisibility = ScrollVisibility.Auto;

        public ScrollVisibility VertScrollVisibility
        {
            get => _vertScrollVisibility;
            set
            {
                _vertScrollVisibility = value;
                UpdateScrollBars();
            }
        }

        private ScrollVisibility _vertScrollVisibility = ScrollVisibility.Auto;

        private void UpdateScrollBars()
        {
            if (GridControl == null)
                return;
            bool horz = _horzScrollVisibility != ScrollVisibility.Never;
            bool vert = _vertScrollVisibility != ScrollVisibility.Never;
            GridControl.ScrollBars = horz && vert ? ScrollBars.Both : horz ? ScrollBars.Horizontal : vert ? ScrollBars.Vertical : ScrollBars.None;
        }

        /// <summary>Where a master row's detail tabs stand.</summary>
        public TabHeaderLocation DetailTabHeaderLocation { get; set; } = TabHeaderLocation.Top;

        /// <summary>The appearances the view paints with: its own appearance settings.</summary>
        public GridViewAppearances PaintAppearance => Appearance;

        public event RowStyleEventHandler RowStyle;

        /// <summary>Declared for the callers; the stand-in grid control draws no group rows, so it is not raised.</summary>
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;

        /// <summary>Declared for the callers; the stand-in grid control draws no row indicator, so it is not raised.</summary>
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;

        public event RowAllowEventHandler GroupRowExpanding;

        public event RowEventHandler GroupRowExpanded;

        public event RowClickEventHandler RowClick;

        public event CustomSummaryEventHandler CustomSummaryCalculate;

        /// <summary>Declared for the callers; the stand-in shows no filter editor, so it is not raised.</summary>
        public event FilterControlEventHandler FilterEditorCreated;

        /// <summary>Declared for the callers; the stand-in shows no custom filter dialog, so it is not raised.</summary>
        public event CustomFilterDialogEventHandler CustomFilterDialog;

        /// <summary>Declared for the callers; the stand-in edits every cell in a text editor, so it is not raised.</summary>
        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public event EventHandler StartSorting;

        public event EventHandler EndSorting;

        public event EventHandler ColumnPositionChanged;

        public event EventHandler Layout;

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;

        public event MouseEventHandler MouseWheel;

        public event KeyEventHandler KeyUp;

        public event KeyPressEventHandler KeyPress;

        public event EventHandler DoubleClick;

        internal AppearanceObject GetRowAppearance(int rowHandle)
        {
            var appearance = new AppearanceObject();
            RowStyle?.Invoke(this, new RowStyleEventArgs(rowHandle, appearance));
            return appearance;
        }

        #region Group rows

        /// <summary>The group rows, rebuilt when the rows, the grouped columns or their sort orders change.</summary>
        private void EnsureGroups()
        {
            List<GridColumn> grouped = GroupedColumns.Cast<GridColumn>().ToList();
            IList rows = Rows;
            string key = string.Join("|", grouped.Select(c => c.FieldName + ":" + c.SortOrder)) + "#" + rows.Count + "#" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(rows) + "#" + _findFilterText;
            if (_groupRoots != null && key == _groupsKey)
                return;
            _groupsKey = key;
            _groupRoots = new List<GroupNode>();
            _groupsByHandle = new Dictionary<int, GroupNode>();
            List<int> dataRows = Enumerable.Range(0, rows.Count).Where(PassesFindFilter).ToList();
            if (grouped.Count > 0)
                BuildGroups(_groupRoots, null, dataRows, grouped, 0);
            // New groups open expanded when the behaviour options ask for it.
            if (OptionsBehavior.AutoExpandAllGroups)
                _expandedGroups.UnionWith(_groupsByHandle.Keys);
            _visibleRows = null;
        }

        private void BuildGroups(List<GroupNode> into, GroupNode parent, List<int> dataRows, List<GridColumn> grouped, int level)
        {
            GridColumn column = grouped[level];
            IEnumerable<IGrouping<object, int>> groups = dataRows.GroupBy(r => GetRowCellValue(r, column));
            groups = column.SortOrder == ColumnSortOrder.Descending
                ? groups.OrderByDescending(g => g.Key, Comparer<object>.Create(CompareValues))
                : groups.OrderBy(g => g.Key, Comparer<object>.Create(CompareValues));
            foreach (IGrouping<object, int> group in groups)
            {
                var node = new GroupNode { Handle = -(_groupsByHandle.Count + 1), Level = level, Column = column, Value = group.Key, Parent = parent };
                _groupsByHandle.Add(node.Handle, node);
                into.Add(node);
                if (level + 1 < grouped.Count)
                    BuildGroups(node.Groups, node, group.ToList(), grouped, level + 1);
                else
                    node.DataRows.AddRange(group);
            }
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x is IComparable c && x.GetType() == y.GetType())
                return c.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        private GroupNode GroupAt(int rowHandle)
        {
            EnsureGroups();
            return _groupsByHandle.TryGetValue(rowHandle, out GroupNode node) ? node : null;
        }

        /// <summary>The rows shown, in order: group rows, and the rows of the expanded groups.</summary>
        private List<int> VisibleRows
        {
            get
            {
                EnsureGroups();
                if (_visibleRows == null)
                {
                    _visibleRows = new List<int>();
                    if (_groupRoots.Count == 0 && GroupCount == 0)
                        _visibleRows.AddRange(Enumerable.Range(0, Rows.Count).Where(PassesFindFilter));
                    else
                        AddVisible(_groupRoots);
                }
                return _visibleRows;
            }
        }

        private void AddVisible(List<GroupNode> groups)
        {
            foreach (GroupNode group in groups)
            {
                _visibleRows.Add(group.Handle);
                if (!_expandedGroups.Contains(group.Handle))
                    continue;
                if (group.Groups.Count > 0)
                    AddVisible(group.Groups);
                else
                    _visibleRows.AddRange(group.DataRows);
            }
        }

        private void OnRowsLayoutChanged()
        {
            _visibleRows = null;
            GridControl?.Invalidate();
            OnRowCountChanged();
        }

        /// <summary>The number of rows shown: group rows and the data rows of expanded groups that pass the find filter.</summary>
        public override int RowCount => VisibleRows.Count;

        public bool IsGroupRow(int rowHandle) => rowHandle < 0 && GroupAt(rowHandle) != null;

        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);

        /// <summary>The handle of the row shown at a visible index.</summary>
        public new int GetVisibleRowHandle(int visibleIndex)
        {
            List<int> rows = VisibleRows;
            return visibleIndex >= 0 && visibleIndex < rows.Count ? rows[visibleIndex] : GridControl.InvalidRowHandle;
        }

        public int GetVisibleIndex(int rowHandle) => VisibleRows.IndexOf(rowHandle);

        /// <summary>The visible index after the one given; InvalidRowHandle after the last.</summary>
        public int GetNextVisibleRow(int rowVisibleIndex) => rowVisibleIndex + 1 < RowCount ? rowVisibleIndex + 1 : GridControl.InvalidRowHandle;

        /// <summary>A group row's level; a data row is one level below the last grouped column.</summary>
        public int GetRowLevel(int rowHandle)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group != null)
                return group.Level;
            return IsValidRowHandle(rowHandle) ? GroupCount : 0;
        }

        public object GetGroupRowValue(int rowHandle) => GroupAt(rowHandle)?.Value;

        public object GetGroupRowValue(int rowHandle, GridColumn column)
        {
            for (GroupNode group = GroupAt(rowHandle); group != null; group = group.Parent)
            {
                if (group.Column == column)
                    return group.Value;
            }
            return null;
        }

        /// <summary>A group row's text: the column caption and the group value's display text, then the group summaries.</summary>
        public string GetGroupRowDisplayText(int rowHandle)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group == null)
                return string.Empty;
            string text = group.Column.GetCaption() + ": " + group.Column.RealColumnEdit.GetDisplayText(group.Value);
            List<string> summaries = GroupSummary.Where(i => !(i is GridGroupSummaryItem g) || g.ShowInGroupColumnFooter == null)
                .Select(i => i.GetDisplayText(GetGroupSummaryValue(rowHandle, i), false)).Where(s => s.Length > 0).ToList();
            return summaries.Count == 0 ? text : text + " (" + string.Join(", ", summaries) + ")";
        }

        /// <summary>The number of rows right under a group row: its sub-groups, or its data rows.</summary>
        public int GetChildRowCount(int rowHandle)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group == null)
                return 0;
            return group.Groups.Count > 0 ? group.Groups.Count : group.DataRows.Count;
        }

        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group == null || childIndex < 0)
                return GridControl.InvalidRowHandle;
            if (group.Groups.Count > 0)
                return childIndex < group.Groups.Count ? group.Groups[childIndex].Handle : GridControl.InvalidRowHandle;
            return childIndex < group.DataRows.Count ? group.DataRows[childIndex] : GridControl.InvalidRowHandle;
        }

        /// <summary>The group row a row stands under; InvalidRowHandle at the top level.</summary>
        public int GetParentRowHandle(int rowHandle)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group != null)
                return group.Parent?.Handle ?? GridControl.InvalidRowHandle;
            if (!IsValidRowHandle(rowHandle))
                return GridControl.InvalidRowHandle;
            GroupNode owner = _groupsByHandle.Values.FirstOrDefault(g => g.DataRows.Contains(rowHandle));
            return owner?.Handle ?? GridControl.InvalidRowHandle;
        }

        /// <summary>The first data row under a group row.</summary>
        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle)
        {
            GroupNode group = GroupAt(groupRowHandle);
            if (group == null)
                return GridControl.InvalidRowHandle;
            foreach (int row in group.AllDataRows)
                return row;
            return GridControl.InvalidRowHandle;
        }

        public bool GetRowExpanded(int rowHandle) => GroupAt(rowHandle) != null && _expandedGroups.Contains(rowHandle);

        public void SetRowExpanded(int rowHandle, bool expanded) => SetRowExpanded(rowHandle, expanded, false);

        /// <summary>Expands or collapses a group row (and its sub-groups when recursive); a GroupRowExpanding handler may refuse the expansion.</summary>
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group == null)
                return;
            SetExpanded(group, expanded, recursive);
            OnRowsLayoutChanged();
        }

        private void SetExpanded(GroupNode group, bool expanded, bool recursive)
        {
            if (expanded && !_expandedGroups.Contains(group.Handle))
            {
                var allow = new RowAllowEventArgs(group.Handle, true);
                GroupRowExpanding?.Invoke(this, allow);
                if (allow.Allow)
                {
                    _expandedGroups.Add(group.Handle);
                    GroupRowExpanded?.Invoke(this, new RowEventArgs(group.Handle));
                }
            }
            else if (!expanded)
            {
                _expandedGroups.Remove(group.Handle);
            }
            if (recursive)
            {
                foreach (GroupNode child in group.Groups)
                    SetExpanded(child, expanded, true);
            }
        }

        public void ExpandGroupRow(int rowHandle) => SetRowExpanded(rowHandle, true);

        public void CollapseGroupRow(int rowHandle) => SetRowExpanded(rowHandle, false);

        public void ExpandAllGroups()
        {
            EnsureGroups();
            foreach (GroupNode group in _groupRoots)
                SetExpanded(group, true, true);
            OnRowsLayoutChanged();
        }

        public void CollapseAllGroups()
        {
            _expandedGroups.Clear();
            OnRowsLayoutChanged();
        }

        /// <summary>Visible when the row is shown (its groups are expanded and it passes the find filter), else hidden.</summary>
        public RowVisibleState IsRowVisible(int rowHandle) => VisibleRows.Contains(rowHandle) ? RowVisibleState.Visible : RowVisibleState.Hidden;

        /// <summary>Expands the groups above a row and scrolls the grid control to it.</summary>
        public void MakeRowVisible(int rowHandle)
        {
            for (int parent = GetParentRowHandle(rowHandle); parent != GridControl.InvalidRowHandle; parent = GetParentRowHandle(parent))
            {
                if (!_expandedGroups.Contains(parent))
                    SetRowExpanded(parent, true);
            }
            MakeRowVisible(rowHandle, false);
        }

        #endregion

        #region Find filter

        /// <summary>The text of the find panel: shown rows have a visible cell whose text holds it.</summary>
        public string FindFilterText => _findFilterText;

        public bool IsFindPanelVisible { get; private set; }

        public void ShowFindPanel() => IsFindPanelVisible = true;

        public void HideFindPanel()
        {
            IsFindPanelVisible = false;
            ApplyFindFilter(string.Empty);
        }

        public void ApplyFindFilter(string filter)
        {
            filter = filter ?? string.Empty;
            if (filter == _findFilterText)
                return;
            _findFilterText = filter;
            _groupRoots = null;
            OnRowsLayoutChanged();
        }

        private bool PassesFindFilter(int rowHandle)
        {
            if (_findFilterText.Length == 0)
                return true;
            foreach (GridColumn column in Columns.Where(c => c.Visible))
            {
                string text = GetDisplayText(rowHandle, column, GetRowCellValue(rowHandle, column)) ?? Convert.ToString(GetRowCellValue(rowHandle, column));
                if (text != null && text.IndexOf(_findFilterText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    return true;
            }
            return false;
        }

        #endregion

        #region Summaries

        /// <summary>A group summary's value over a group's data rows; a custom summary asks the CustomSummaryCalculate handlers.</summary>
        public object GetGroupSummaryValue(int rowHandle, GridSummaryItem item)
        {
            GroupNode group = GroupAt(rowHandle);
            if (group == null || item == null)
                return null;
            List<int> rows = group.AllDataRows.ToList();
            if (item.SummaryType != SummaryItemType.Custom)
                return item.Calculate(rows.Select(r => GetRowCellValue(r, item.FieldName)));
            var start = new CustomSummaryEventArgs(CustomSummaryProcess.Start, item, GridControl.InvalidRowHandle, null, null, rowHandle, group.Level);
            CustomSummaryCalculate?.Invoke(this, start);
            object total = start.TotalValue;
            foreach (int row in rows)
            {
                var calculate = new CustomSummaryEventArgs(CustomSummaryProcess.Calculate, item, row, GetRow(row), GetRowCellValue(row, item.FieldName), rowHandle, group.Level) { TotalValue = total };
                CustomSummaryCalculate?.Invoke(this, calculate);
                total = calculate.TotalValue;
            }
            // The finalize step carries the group's last row, which handlers read to reach the group's data.
            int last = rows.Count > 0 ? rows[rows.Count - 1] : GridControl.InvalidRowHandle;
            var finalize = new CustomSummaryEventArgs(CustomSummaryProcess.Finalize, item, last, GetRow(last), GetRowCellValue(last, item.FieldName), rowHandle, group.Level) { TotalValue = total };
            CustomSummaryCalculate?.Invoke(this, finalize);
            return finalize.TotalValue;
        }

        /// <summary>The text of a group footer cell: the group summaries shown in the column, in their formats.</summary>
        public string GetRowFooterCellText(int rowHandle, GridColumn column)
        {
            IEnumerable<GridSummaryItem> items = GroupSummary.Where(i => i is GridGroupSummaryItem g && g.ShowInGroupColumnFooter == column);
            return string.Join(Environment.NewLine, items.Select(i => i.GetDisplayText(GetGroupSummaryValue(rowHandle, i), false)));
        }

        /// <summary>Computes the summaries again: the group rows and footers are shown anew.</summary>
        public void UpdateSummary()
        {
            _groupRoots = null;
            GridControl?.Invalidate();
        }

        #endregion

        #region Selection

        public int SelectedRowsCount => _selected.Count;

        public void ClearSelection()
        {
            if (_selected.Count == 0)
                return;
            foreach (int row in _selected.ToList())
            {
                _selected.Remove(row);
                if (GridControl != null && row >= 0 && row < GridControl.Rows.Count)
                    GridControl.Rows[row].Selected = false;
            }
            OnSelectionChanged(new SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
        }

        public void SelectAll()
        {
            BeginSelection();
            try
            {
                for (int row = 0; row < DataRowCount; row++)
                    SelectRow(row);
            }
            finally
            {
                EndSelection();
            }
        }

        /// <summary>Holds SelectionChanged back until EndSelection, which raises it once if the selection changed.</summary>
        public void BeginSelection() => _selectionLocks++;

        public void EndSelection()
        {
            if (_selectionLocks == 0 || --_selectionLocks > 0)
                return;
            if (_selectionChangedInBatch)
            {
                _selectionChangedInBatch = false;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, GridControl.InvalidRowHandle));
            }
        }

        private void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (_selectionLocks > 0)
                _selectionChangedInBatch = true;
            else
                SelectionChanged?.Invoke(this, e);
        }

        #endregion

        #region Master-detail

        /// <summary>The level of the grid's level tree this view shows: the tree itself for the main view.</summary>
        private GridLevelNode LevelNode => _levelNode ?? (GridControl != null && GridControl.MainView == this ? GridControl.LevelTree : null);

        /// <summary>The number of detail relations of a master row: the child levels of the view's level.</summary>
        public int GetRelationCount(int rowHandle) => IsValidRowHandle(rowHandle) && LevelNode != null ? LevelNode.Nodes.Count : 0;

        public bool GetMasterRowExpandedEx(int rowHandle, int relationIndex) => _details.ContainsKey((rowHandle, relationIndex));

        public bool GetMasterRowExpanded(int rowHandle) => _details.Keys.Any(k => k.Item1 == rowHandle);

        /// <summary>Opens or closes a master row's detail: a view made after the level's template, showing the row's related list.</summary>
        public void SetMasterRowExpandedEx(int rowHandle, int relationIndex, bool expand)
        {
            if (!expand)
            {
                if (_details.TryGetValue((rowHandle, relationIndex), out GridView closed))
                {
                    _details.Remove((rowHandle, relationIndex));
                    closed.Dispose();
                }
                return;
            }
            if (relationIndex < 0 || relationIndex >= GetRelationCount(rowHandle) || _details.ContainsKey((rowHandle, relationIndex)))
                return;
            GridLevelNode level = LevelNode.Nodes[relationIndex];
            GridView template = level.LevelTemplate as GridView;
            GridView detail = template?.CreateDetailInstance() ?? new GridView();
            if (template != null)
            {
                foreach (GridColumn column in template.Columns)
                {
                    GridColumn copy = detail.Columns.AddField(column.FieldName);
                    copy.Caption = column.Caption;
                    copy.Visible = column.Visible;
                    copy.VisibleIndex = column.VisibleIndex;
                    copy.Width = column.Width;
                }
            }
            detail.GridControl = GridControl;
            detail._levelNode = level;
            detail.DetailDataSource = RelatedRows(GetRow(rowHandle), level.RelationName);
            _details.Add((rowHandle, relationIndex), detail);
        }

        /// <summary>A new view of this view's kind, for a detail made after this template.</summary>
        protected virtual GridView CreateDetailInstance() => new GridView();

        private static IList RelatedRows(object row, string relationName)
        {
            if (row is System.Data.DataRowView rowView)
                return rowView.CreateChildView(relationName);
            object related = GetFieldValue(row, relationName);
            return related as IList ?? (related as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
        }

        /// <summary>The open detail view of a master row's relation; null while it is closed.</summary>
        public BaseView GetDetailView(int rowHandle, int relationIndex) => _details.TryGetValue((rowHandle, relationIndex), out GridView detail) ? detail : null;

        #endregion

        #region Layout

        /// <summary>Writes the view's layout (its columns) to a stream, as SaveLayoutToXml writes it to a file.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var layout = new System.Xml.Linq.XElement("Layout");
            SaveLayout(layout);
            layout.Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream) => RestoreLayoutFromStream(stream, OptionsLayoutBase.FullLayout);

        /// <summary>Reads back a layout that SaveLayoutToStream wrote, from the stream's current position.</summary>
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options)
        {
            RestoreLayout(System.Xml.Linq.XElement.Load(stream));
            Layout?.Invoke(this, EventArgs.Empty);
        }

        public void SaveLayoutToXml(string xmlFile) => SaveLayoutToXml(xmlFile, OptionsLayoutBase.FullLayout);

        public void RestoreLayoutFromXml(string xmlFile) => RestoreLayoutFromXml(xmlFile, OptionsLayoutBase.FullLayout);

        /// <summary>Widens each visible column of the grid control to its content.</summary>
        public void BestFitColumns()
        {
            if (GridControl == null)
                return;
            GridControl.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            foreach (DataGridViewColumn shown in GridControl.Columns)
            {
                if (shown.Tag is GridColumn column)
                    column.Width = shown.Width;
            }
            Layout?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseColumnPositionChanged()
        {
            ColumnPositionChanged?.Invoke(this, EventArgs.Empty);
            Layout?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseStartSorting() => StartSorting?.Invoke(this, EventArgs.Empty);

        internal void RaiseEndSorting() => EndSorting?.Invoke(this, EventArgs.Empty);

        #endregion

        #region Mouse and keys

        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);

        /// <summary>A left click on a row raises RowClick; a right click raises PopupMenuShowing with the menu of what was hit.</summary>
        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
            GridHitInfo hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.InRow)
            {
                RowClick?.Invoke(this, new RowClickEventArgs(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta), hit.RowHandle, hit));
            }
            else if (e.Button == MouseButtons.Right)
            {
                GridMenuType type = hit.InColumn ? GridMenuType.Column : hit.InGroupRow ? GridMenuType.Group : hit.InRow ? GridMenuType.Row : GridMenuType.User;
                var menu = type == GridMenuType.Column ? new DevExpress.XtraGrid.Menu.GridViewColumnMenu(this) : new DevExpress.XtraGrid.Menu.GridViewMenu(this);
                PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(type, menu, hit));
            }
        }

        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);

        internal void RaiseMouseWheel(MouseEventArgs e) => MouseWheel?.Invoke(this, e);

        internal void RaiseKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);

        internal void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);

        internal void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);

        #endregion
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public delegate void CustomFilterDialogEventHandler(object sender, CustomFilterDialogEventArgs e);

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public delegate void FilterControlEventHandler(object sender, FilterControlEventArgs e);

    /// <summary>The row a row event is about.</summary>
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}

namespace DevExpress.Data
{
    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);
}
