/*
 * Dialog code-behind whose Unity-injected view model lives only in DataContext, so any other
 * DataContext type reads as null.
 */
using Unity;

namespace LormeNix.Management.Common.UI.Dialogs
{
	public partial class SendEmailDialog
	{
		public SendEmailDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		public SendEmailViewModel ViewModel
		{
			get { return DataContext as SendEmailViewModel; }
			set { DataContext = value; }
		}
	}
}
