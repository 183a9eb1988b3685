using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
	public partial class LormeNixDevExRepositoryItemMemoExEdit
	{
		/// <summary>
		/// The memo editor (the sender) has opened its drop-down: the drop-down's OK (accept) button
		/// relays its click to OKButtonEventHandler, once per drop-down.
		/// </summary>
		private void PopupOKButtonEventHandler(object sender, System.EventArgs e)
		{
			if ((sender as MemoExEdit)?.PopupForm?.AcceptButton is Button okButton)
			{
				okButton.Click -= InternalOKButtonClickEventHandler;
				okButton.Click += InternalOKButtonClickEventHandler;
			}
		}
	}
}
