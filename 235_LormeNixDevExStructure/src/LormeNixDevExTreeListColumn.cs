/*
 * Wraps an existing tree list column and its column options. Most members pass straight through.
 * SortMode converts between this library's enum and the DevExpress one on each access.
 * OptionsColumn returns a new wrapper each time, but always around the column's own options
 * object, so writes made through it reach the column.
 */
using System;
using LormeNix.DevEx.Structure.Enums;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Customization;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTreeListColumn
	{
		private TreeListColumn _wrappedTreeListColumn;
		internal TreeListColumn WrappedTreeListColumn { get { return _wrappedTreeListColumn; } }
		
		public LormeNixDevExTreeListColumn(TreeListColumn column)
		{
			_wrappedTreeListColumn = column;
		}
		
		/// <summary>
		/// Each access maps the sort mode through ColumnSortModeConverter in the matching
		/// direction.
		/// </summary>
		public LormeNixDevExColumnSortMode SortMode { get { return ColumnSortModeConverter.ConvertFromDevExpress(_wrappedTreeListColumn.SortMode); } set { _wrappedTreeListColumn.SortMode = ColumnSortModeConverter.ConvertFromLormeNix(value); } }
		public string Caption { get { return _wrappedTreeListColumn.Caption; } set { _wrappedTreeListColumn.Caption = value; } }
		public SortOrder SortOrder { get { return _wrappedTreeListColumn.SortOrder; } set { _wrappedTreeListColumn.SortOrder = value; } }
		public String Name { get { return _wrappedTreeListColumn.Name; } set { _wrappedTreeListColumn.Name = value; } }
		public Object Tag { get { return _wrappedTreeListColumn.Tag; } set { _wrappedTreeListColumn.Tag = value; } }
		public int VisibleIndex { get { return _wrappedTreeListColumn.VisibleIndex; } set { _wrappedTreeListColumn.VisibleIndex = value; } }
		public int AbsoluteIndex { get { return _wrappedTreeListColumn.AbsoluteIndex; } set { _wrappedTreeListColumn.AbsoluteIndex = value; } }
		public String FieldName { get { return _wrappedTreeListColumn.FieldName; } set { _wrappedTreeListColumn.FieldName = value; } }
		public bool Visible { get { return _wrappedTreeListColumn.Visible; } set { _wrappedTreeListColumn.Visible = value; } }

		/// <summary>
		/// A fresh wrapper per read; keep it only as long as the column's options object stays the
		/// same.
		/// </summary>
		public LormeNixDevExTreeListOptionsColumn OptionsColumn { get { return new LormeNixDevExTreeListOptionsColumn(_wrappedTreeListColumn.OptionsColumn); } }

		/// <summary>
		/// Writes ReadOnly directly on the column's options, because the options wrapper below
		/// exposes no ReadOnly.
		/// </summary>
		public void SetReadOnly(bool readOnly)
		{
			_wrappedTreeListColumn.OptionsColumn.ReadOnly = readOnly;
		}
	}
#region OptionsColumn
	/// <summary>
	/// Exposes only the sort and move permissions of a column's options, read from and written to
	/// the wrapped object.
	/// </summary>
	public class LormeNixDevExTreeListOptionsColumn
	{
        private DevExpress.XtraTreeList.Columns.TreeListOptionsColumn _wrappedOptionsColumn;

		public LormeNixDevExTreeListOptionsColumn(TreeListOptionsColumn options)
		{
			_wrappedOptionsColumn = options;
		}

		public bool AllowSort { get { return _wrappedOptionsColumn.AllowSort; } set { _wrappedOptionsColumn.AllowSort = value; } }
		public bool AllowMove { get { return _wrappedOptionsColumn.AllowMove; } set { _wrappedOptionsColumn.AllowMove = value; } }
	}
#endregion
}
