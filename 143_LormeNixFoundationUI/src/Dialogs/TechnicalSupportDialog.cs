using System.Windows;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// The technical support window, shown over its view model with the caller's icon.
	/// </summary>
	public class TechnicalSupportDialog : Window
	{
		public TechnicalSupportDialog(TechnicalSupportDialogViewModel viewModel, ImageSource icon = null)
		{
			DataContext = viewModel;
			if (icon != null)
			{
				Icon = icon;
			}
		}
	}
}
