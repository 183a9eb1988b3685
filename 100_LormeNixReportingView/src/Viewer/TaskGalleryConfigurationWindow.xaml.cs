/*
 * A dialog window whose constructor loads its XAML content first and then has WindowHelper turn
 * the window into a dialog.
 */
using System.Windows;

using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
	/// <summary>
	/// Interaction logic for TaskGalleryConfigurationWindow.xaml
	/// </summary>
	public partial class TaskGalleryConfigurationWindow : BaseWindow
	{
		public TaskGalleryConfigurationWindow()
			: base()
		{
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
		}
	}
}
