/*
 * Code-behind for a dialog that sets the zoom; the constructor loads the XAML and then prepares
 * the window as a dialog.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls;

using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
	/// <summary>
	/// Interaction logic for SetZoomWindow.xaml
	/// </summary>
	public partial class SetZoomWindow : BaseWindow
	{
		public SetZoomWindow()
		{
			this.InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
	}
}
