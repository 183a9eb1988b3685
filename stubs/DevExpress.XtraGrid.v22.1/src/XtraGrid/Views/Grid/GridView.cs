// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (DevExpress.XtraGrid.v22.1): a grid view: rows in columns, with grouping, summaries, selection, find options and cell styles.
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

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : ColumnView
    {
        private readonly HashSet<int> _selected = new HashSet<int>();

        public new GridOptionsView OptionsView => (GridOptionsView)base.OptionsView;

        protected override ColumnViewOptionsView CreateOptionsView() => new GridOptionsView();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public GridViewOptionsFind OptionsFind { get; } = new GridViewOptionsFind();

        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();

        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();

        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();

        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public int ColumnPanelRowHeight { get; set; } = -1;

        public bool SynchronizeClones { get; set; } = true;

        public event RowCellStyleEventHandler RowCellStyle;

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();

        public GroupSummarySortInfoCollection GroupSummarySortInfo { get; } = new GroupSummarySortInfoCollection();

        public GridState State { get; protected set; }

        /// <summary>The columns the rows are grouped by, in group order.</summary>
        public GridColumnReadOnlyCollection GroupedColumns => new GridColumnReadOnlyCollection(Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList());

        /// <summary>The columns the rows are sorted by, in sort order; what is added or removed sorts the columns.</summary>
        public GridColumnSortInfoCollection SortInfo => new GridColumnSortInfoCollection(this);

        public int TopRowIndex
        {
            get => GridControl?.FirstDisplayedScrollingRowIndex ?? 0;
            set
            {
                if (GridControl != null && value >= 0 && value < GridControl.Rows.Count)
                    GridControl.FirstDisplayedScrollingRowIndex = value;
            }
        }

        public void SelectRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || !_selected.Add(rowHandle))
                return;
            if (GridControl != null && rowHandle < GridControl.Rows.Count)
                GridControl.Rows[rowHandle].Selected = true;
            OnSelectionChanged(new SelectionChangedEventArgs(CollectionChangeAction.Add, rowHandle));
        }

        public void UnselectRow(int rowHandle)
        {
            if (!_selected.Remove(rowHandle))
                return;
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count)
                GridControl.Rows[rowHandle].Selected = false;
            OnSelectionChanged(new SelectionChangedEventArgs(CollectionChangeAction.Remove, rowHandle));
        }

        public bool IsRowSelected(int rowHandle) => _selected.Contains(rowHandle);

        public bool CanResizeColumn(GridColumn column) => OptionsCustomization.AllowColumnResizing && column.OptionsColumn.AllowSize;

        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.RowCount)
                GridControl.FirstDisplayedScrollingRowIndex = rowHandle;
        }

        internal override AppearanceObject GetRowCellAppearance(int rowHandle, GridColumn column)
        {
            var appearance = GetRowAppearance(rowHandle);
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
            return appearance;
        }

        public int[] GetSelectedRows() => _selected.OrderBy(r => r).ToArray();

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Raised with the view's menu before it is shown at a hit.</summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        /// <summary>What is at a point of the grid control: a column header or a row's cell.</summary>
        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo { HitPoint = point };
            if (GridControl == null)
                return info;
            DataGridView.HitTestInfo hit = GridControl.HitTest(point.X, point.Y);
            GridColumn column = GridControl.ColumnAt(hit.ColumnIndex);
            info.Column = column;
            switch (hit.Type)
            {
                case DataGridViewHitTestType.ColumnHeader:
                    info.HitTest = GridHitTest.Column;
                    break;
                case DataGridViewHitTestType.Cell:
                    info.HitTest = GridHitTest.RowCell;
                    info.RowHandle = hit.RowIndex;
                    break;
                case DataGridViewHitTestType.RowHeader:
                    info.HitTest = GridHitTest.RowIndicator;
                    info.RowHandle = hit.RowIndex;
                    break;
                case DataGridViewHitTestType.HorizontalScrollBar:
                    info.HitTest = GridHitTest.HScrollBar;
                    break;
                case DataGridViewHitTestType.VerticalScrollBar:
                    info.HitTest = GridHitTest.VScrollBar;
                    break;
                default:
                    info.HitTest = GridHitTest.EmptyRow;
                    break;
            }
            return info;
        }
    }
}
