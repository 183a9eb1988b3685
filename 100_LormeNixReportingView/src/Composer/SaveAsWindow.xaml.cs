/*
 * Builds the save-as window from its markup and then passes it to WindowHelper.MakeDialogWindow,
 * after InitializeComponent so the helper gets the fully loaded window.
 */
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Composer {
	/// <summary>
	/// Interaction logic for SaveAsWindow.xaml
	/// </summary>
	public partial class SaveAsWindow : BaseWindow {
		public SaveAsWindow() {
			this.InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
	}
}
