/*
 * Wraps the layout information of a grid view and turns column, rectangle, row and cell lookups
 * into library types. It can build fresh layout data for a library grid view or wrap an existing
 * DevExpress object.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExGridViewInfo
	{
		private GridViewInfo _wrappedGridviewInfo;
		public LormeNixDevExGridViewInfo(LormeNixDevExGridView gridView)
		{
			// Creates a new GridViewInfo for the view instead of taking one the view already
			// holds.
			_wrappedGridviewInfo = new GridViewInfo(gridView.WrappedGridView);
		}
		public LormeNixDevExGridViewInfo(GridViewInfo gridView)
		{
			_wrappedGridviewInfo = gridView;
		}

		public LormeNixDevExGridColumnsInfo ColumnsInfo => new LormeNixDevExGridColumnsInfo(_wrappedGridviewInfo.ColumnsInfo);
		public LormeNixDevExGridViewRects ViewRects => new LormeNixDevExGridViewRects(_wrappedGridviewInfo.ViewRects);
		public int LevelIndent
		{
			get => _wrappedGridviewInfo.LevelIndent;
			set => _wrappedGridviewInfo.LevelIndent = value;
		}

		/// <summary>
		/// Only group rows are returned. A nearest row of any other kind fails the as-cast, and the
		/// method returns null, the same result as when no row is found.
		/// </summary>
		public LormeNixDevExGridGroupRowInfo GetNearestRow(Point pt, bool onlyDataRows)
		{
			var dxGrp = _wrappedGridviewInfo.GetNearestRow(pt, onlyDataRows) as GridGroupRowInfo;
			return dxGrp != null ? new LormeNixDevExGridGroupRowInfo(dxGrp) : null;
		}

		/// <summary>
		/// As with GetNearestRow, a handle that refers to a non-group row yields null; only group
		/// rows come back wrapped.
		/// </summary>
		public LormeNixDevExGridGroupRowInfo GetGridRowInfo(int rowHandel)
		{
			var dxGrp = _wrappedGridviewInfo.GetGridRowInfo(rowHandel) as GridGroupRowInfo;
			return dxGrp != null ? new LormeNixDevExGridGroupRowInfo(dxGrp) : null;
		}

		public LormeNixDevExGridColumnInfoArgs GetColumnInfo(LormeNixDevExGridColumn column)
		{
			// Looks the column up by its wrapped DevExpress column. A column with no layout entry
			// gives null, not an empty wrapper.
			var child = _wrappedGridviewInfo.ColumnsInfo[column.WrappedGridColumn];
			return child != null ? new LormeNixDevExGridColumnInfoArgs(child) : null;
		}

		public LormeNixDevExGridCellInfo GetGridCellInfo(int rowHandle, LormeNixDevExGridColumn lormeNixDevExGridColumn)
		{
			return new LormeNixDevExGridCellInfo(_wrappedGridviewInfo.GetGridCellInfo(rowHandle, lormeNixDevExGridColumn.WrappedGridColumn));
		}
	}
}
