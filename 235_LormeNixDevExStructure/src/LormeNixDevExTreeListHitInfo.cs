/*
 * Wraps the result of a tree list hit test. It reports which node and column were hit, and whether
 * the point fell on a column header or a row cell. Node and Column build new wrappers on each read
 * even when nothing was hit there, so check InRowCell or InColumn first.
 */
using System;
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
using DevExpress.XtraTreeList.Blending;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Registrator;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTreeListHitInfo
	{
		private TreeListHitInfo _wrappedHitInfo;

		public LormeNixDevExTreeListHitInfo(TreeListHitInfo info)
		{
			_wrappedHitInfo = info;
		}

		public LormeNixDevExTreeListNode Node { get { return new LormeNixDevExTreeListNode(_wrappedHitInfo.Node); } }
		public LormeNixDevExTreeListColumn Column { get { return new LormeNixDevExTreeListColumn(_wrappedHitInfo.Column); } }
		public Boolean InColumn { get { return _wrappedHitInfo.InColumn; } }
		public Boolean InRowCell { get { return _wrappedHitInfo.InRowCell; } }
	}
}
