/*
 * Code-behind for a dialog window. Its constructor loads the XAML-defined content and then makes
 * the window a dialog through WindowHelper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources.Properties;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Interaction logic for ReportBlockCategoryConfigurationWindow.xaml.
	/// </summary>
	public partial class ReportBlockCategoryConfigurationWindow : BaseWindow
	{
		#region Constructor
		public ReportBlockCategoryConfigurationWindow()
		{
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
		#endregion
	}
}
