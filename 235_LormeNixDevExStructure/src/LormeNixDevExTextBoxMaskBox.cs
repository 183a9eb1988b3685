/*
 * Wraps the mask box of a text editor, which LormeNixDevExTextEdit.MaskBox hands out. It lets
 * callers move focus into that box, and the assembly can reach the box through the internal
 * property.
 */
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
	public class LormeNixDevExTextBoxMaskBox
	{
		private TextBoxMaskBox _wrappedTextBoxMaskBox;
		internal TextBoxMaskBox WrappedTextBoxMaskBox { get { return _wrappedTextBoxMaskBox; } }
		
		public LormeNixDevExTextBoxMaskBox(TextBoxMaskBox box)
		{
			_wrappedTextBoxMaskBox = box;
		}

		/// <summary>
		/// Forwards to the control's Focus; whether focus was actually taken is not reported.
		/// </summary>
		public void Focus()
		{
			_wrappedTextBoxMaskBox.Focus();
		}
	}
}
