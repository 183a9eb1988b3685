/*
 * A window that WindowHelper sets up as a modeless progress dialog once its markup is loaded.
 */
using System.Windows;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Interaction logic for ProgressWindow.xaml
	/// </summary>
	public partial class ProgressWindow : Window
	{
		public ProgressWindow()
		{
			InitializeComponent();
			WindowHelper.MakeModelessProgressDialog(this);
		}
	}
}
