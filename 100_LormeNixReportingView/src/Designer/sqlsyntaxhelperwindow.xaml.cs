/*
 * Code-behind for a window whose constructor loads its XAML content and then passes it to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.View.Designer
{
	public partial class SqlSyntaxHelperWindow : BaseWindow
	{
		#region Construction
		public SqlSyntaxHelperWindow()
		{
			this.InitializeComponent();
			LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
		}
		#endregion
	}
}
