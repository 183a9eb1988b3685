/*
 * Delegate signature that takes a single Windows Forms cursor and returns nothing.
 */
using System.Windows.Forms;

namespace LormeNix.Reporting.View {
	public delegate void ViewChangingWinFormCursorEventHandler(System.Windows.Forms.Cursor cursor);
}
