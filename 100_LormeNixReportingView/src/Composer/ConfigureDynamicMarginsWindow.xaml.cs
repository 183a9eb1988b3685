/*
 * Dialog code-behind. It loads its markup, then passes the window to
 * WindowHelper.MakeDialogWindow.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Composer
{
	/// <summary>
	/// Interaction logic for ConfigureDynamicMarginsWindow.xaml
	/// </summary>
	public partial class ConfigureDynamicMarginsWindow : BaseWindow
	{
		public ConfigureDynamicMarginsWindow ()
		{
			InitializeComponent();
			LormeNix.Reporting.Helper.WindowHelper.MakeDialogWindow(this);
		}
	}
}
