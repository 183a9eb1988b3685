/*
 * Passes three of a DevExpress TreeList's customization switches through to the options object
 * given at construction. These control column moving, band moving and quick hiding of columns.
 * Each property reads from and writes straight to that object, and nothing is cached here.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using LormeNix.DisplayProperties;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing.Drawing2D;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExTreeListOptionsCustomization
	{
		private TreeListOptionsCustomization _wrappedTreeListOptionsCustomization;

		/// <summary>
		/// Only the reference is stored, so each setter changes the options of whichever tree list
		/// owns that object. With a null argument, each property throws NullReferenceException when
		/// used.
		/// </summary>
		public LormeNixDevExTreeListOptionsCustomization(TreeListOptionsCustomization customization)
		{
			_wrappedTreeListOptionsCustomization = customization;
		}

		public bool AllowColumnMoving
		{
			get
			{
				return _wrappedTreeListOptionsCustomization.AllowColumnMoving;
			}
			set
			{
				_wrappedTreeListOptionsCustomization.AllowColumnMoving = value;
			}
		}

		public bool AllowBandMoving
		{
			get
			{
				return _wrappedTreeListOptionsCustomization.AllowBandMoving;
			}
			set
			{
				_wrappedTreeListOptionsCustomization.AllowBandMoving = value;
			}
		}

		public bool AllowQuickHideColumns
		{
			get
			{
				return _wrappedTreeListOptionsCustomization.AllowQuickHideColumns;
			}
			set
			{
				_wrappedTreeListOptionsCustomization.AllowQuickHideColumns = value;
			}
		}
	}
}
