/*
 * A ribbon tab that opens a popup when the pointer enters a button and closes it when the pointer
 * leaves the popup.
 */
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Foundation.OnlineHelpClient.UI {
	/// <summary>
	/// Interaction logic for OnlineHelpTab.xaml
	/// </summary>
	public partial class OnlineHelpTab : Tab {

		public OnlineHelpTab() {
			this.InitializeComponent();
		}

		private void TooltipPopup_MouseLeave(object sender, MouseEventArgs e) {
			// This handler closes on leaving the popup rather than the button, so the pointer can
			// move from the button into the popup without closing it.
			this._tooltip.IsOpen = false;
		}

		private void TargetButton_MouseEnter(object sender, MouseEventArgs e) {
			this._tooltip.IsOpen = true;
		}
	}
}
