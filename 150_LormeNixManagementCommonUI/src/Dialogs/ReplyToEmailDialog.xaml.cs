/*
 * Dialog code-behind whose view model, marked for Unity property injection, is stored only as the
 * DataContext that bindings use.
 */
using Unity;

namespace LormeNix.Management.Common.UI.Dialogs
{
	public partial class ReplyToEmailDialog
	{
		public ReplyToEmailDialog()
		{
			InitializeComponent();
		}

		[Dependency]
		public ReplyToEmailViewModel ViewModel
		{
			get { return DataContext as ReplyToEmailViewModel; }
			set { DataContext = value; }
		}
	}
}
