using System.ComponentModel;
using System.Windows;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// Shows the progress of a piece of work; its view model decides when it may close.
	/// </summary>
	public partial class ProgressDialogWindow : Window, IProgressDialogWindow
	{
		public ProgressDialogWindow()
		{
			InitializeComponent();
		}

		public IProgressDialogWindowViewModel ViewModel
		{
			get { return DataContext as IProgressDialogWindowViewModel; }
			set { DataContext = value; }
		}

		private void OnClosing(object sender, CancelEventArgs e)
		{
			(ViewModel as ProgressDialogWindowViewModel)?.ClosingCommand.Execute(e);
		}
	}
}
