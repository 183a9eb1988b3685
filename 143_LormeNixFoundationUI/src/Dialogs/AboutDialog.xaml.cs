/*
 * About window that uses the given view model, or a new one when null is passed, as its
 * DataContext and gives that view model a reference back to the window.
 */
using System.Windows;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.Dialogs
{
	public partial class AboutDialog : Window
	{
		public AboutDialog()
			: this(null)
		{
		}

		public AboutDialog(AboutDialogViewModel viewModel)
		{
			if (viewModel == null)
			{
				viewModel = new AboutDialogViewModel();
			}
			InitializeComponent();
			base.DataContext = viewModel;
			viewModel.View = this;
		}
	}
}
