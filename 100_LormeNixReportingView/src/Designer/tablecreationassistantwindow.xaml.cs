/*
 * Code-behind for the table creation assistant: the constructor loads the XAML-defined content and
 * then has WindowHelper.MakeDialogWindow set the window up as a dialog.
 */
using System.Windows;

using ActiproSoftware.Windows;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Foundation.Logging;
using LormeNix.Reporting.DesignerModel.Services;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for TableCreationAssistantWindow.xaml
	/// </summary>
	public partial class TableCreationAssistantWindow : BaseWindow
	{
		#region Construction
		public TableCreationAssistantWindow()
		{
			this.InitializeComponent();
			LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
		}
		#endregion
	}
}
