using System.Windows;

namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// Asks for the old and new password; its view model binds itself to it and closes it.
	/// </summary>
	public partial class ChangePasswordWindow : Window
	{
		public ChangePasswordWindow()
		{
			InitializeComponent();
		}
	}
}
