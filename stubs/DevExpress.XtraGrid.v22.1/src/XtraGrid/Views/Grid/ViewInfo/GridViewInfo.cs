// Stand-in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo (DevExpress.XtraGrid.v22.1): the layout of a grid view: its column headers and the rows of its grid control.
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

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridViewInfo
    {
        private readonly GridView _view;

        public GridViewInfo(GridView view)
        {
            _view = view;
        }

        public int LevelIndent { get; set; } = 12;

        public GridViewRects ViewRects => new GridViewRects { Bounds = _view.GridControl?.ClientRectangle ?? Rectangle.Empty };

        /// <summary>The headers of the visible columns, where the grid control shows them.</summary>
        public GridColumnsInfo ColumnsInfo
        {
            get
            {
                var info = new GridColumnsInfo();
                GridControl grid = _view.GridControl;
                foreach (GridColumn column in _view.Columns.Where(c => c.Visible))
                {
                    int index = grid == null ? -1 : grid.IndexOfColumn(column);
                    Rectangle bounds = index < 0 ? Rectangle.Empty : grid.GetCellDisplayRectangle(index, -1, false);
                    info.Add(new GridColumnInfoArgs { Column = column, Bounds = bounds, CaptionRect = bounds });
                }
                return info;
            }
        }

        /// <summary>The row info of a data row, where the grid control shows it.</summary>
        public GridRowInfo GetGridRowInfo(int rowHandle)
        {
            GridControl grid = _view.GridControl;
            if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count)
                return null;
            return new GridRowInfo { RowHandle = rowHandle, Bounds = grid.GetRowDisplayRectangle(rowHandle, false), DataBounds = grid.GetRowDisplayRectangle(rowHandle, false) };
        }

        /// <summary>The row nearest a point.</summary>
        public GridRowInfo GetNearestRow(Point pt, bool onlyDataRows)
        {
            GridControl grid = _view.GridControl;
            if (grid == null || grid.Rows.Count == 0)
                return null;
            int nearest = Enumerable.Range(0, grid.Rows.Count).OrderBy(i => Math.Abs(grid.GetRowDisplayRectangle(i, false).Top - pt.Y)).First();
            return GetGridRowInfo(nearest);
        }

        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            GridControl grid = _view.GridControl;
            int index = grid == null ? -1 : grid.IndexOfColumn(column);
            Rectangle bounds = index < 0 || rowHandle < 0 || rowHandle >= grid.Rows.Count ? Rectangle.Empty : grid.GetCellDisplayRectangle(index, rowHandle, false);
            return new GridCellInfo(rowHandle, column, _view.GetRowCellValue(rowHandle, column), bounds);
        }
    }
}
