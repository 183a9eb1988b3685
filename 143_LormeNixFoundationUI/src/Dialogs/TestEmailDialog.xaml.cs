using System.Windows;

namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// Asks for the sender and recipient of a test e-mail; OK closes it with a true result.
	/// </summary>
	public partial class TestEmailDialog : Window
	{
		public TestEmailDialog()
		{
			InitializeComponent();
			DataContext = ViewModel;
		}

		public TestEmailDialogViewModel ViewModel { get; } = new TestEmailDialogViewModel();

		private void OnOk(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
