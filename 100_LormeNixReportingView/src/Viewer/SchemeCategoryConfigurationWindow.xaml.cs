/*
 * Code-behind for a dialog window that configures scheme categories: the constructor loads the
 * XAML-defined content, then hands the window to WindowHelper to set it up as a dialog.
 */
using System.Windows;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.BusinessEntities.Output;
using ImageResources = LormeNix.Reporting.Resources.Properties.Resources;

using Microsoft.Win32;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
	public partial class SchemeCategoryConfigurationWindow : BaseWindow
	{
		public SchemeCategoryConfigurationWindow()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, so the helper receives a window whose XAML content
			// already exists.
			WindowHelper.MakeDialogWindow(this);
		}
	}
}
