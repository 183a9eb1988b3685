namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	/// <summary>
	/// The wizard page on which the user picks the transactions of the project in context.
	/// </summary>
	public interface ITransactionSelectorWizardPage : IActionContextWizardControl
	{
	}
}
