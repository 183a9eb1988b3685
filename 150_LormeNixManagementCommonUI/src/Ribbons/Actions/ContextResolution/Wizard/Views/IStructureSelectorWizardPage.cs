namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	/// <summary>
	/// The wizard page on which the user picks the structures of the transaction in context.
	/// </summary>
	public interface IStructureSelectorWizardPage : IActionContextWizardControl
	{
	}
}
