/*
 * Code-behind for the system settings dialog: the constructor loads the XAML-defined content first
 * and then passes the initialized window to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Editors;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Services.Maintenance;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Logging;

namespace LormeNix.Reporting.View.Designer
{
	public partial class EditSystemSettingWindow : BaseWindow
	{
		#region Construction
		public EditSystemSettingWindow()
		{
			this.InitializeComponent();
			LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
		}
		#endregion
	}
}
