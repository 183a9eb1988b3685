namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	/// <summary>
	/// Resolves an action's contexts from the elements that are selected, which it shows the user.
	/// </summary>
	public interface IMultiContextManualResolver : IActionContextManualResolver
	{
	}
}
