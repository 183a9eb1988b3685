namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// Sender and recipient of the test e-mail that the SMTP settings send.
	/// </summary>
	public class TestEmailDialogViewModel
	{
		public string SenderName { get; set; }

		public string SenderAddress { get; set; }

		public string RecipientAddress { get; set; }
	}
}
