namespace LormeNix.Foundation.UI.Dialogs
{
	/// <summary>
	/// View model of the technical support dialog that the About dialog opens.
	/// </summary>
	public class TechnicalSupportDialogViewModel
	{
	}
}
