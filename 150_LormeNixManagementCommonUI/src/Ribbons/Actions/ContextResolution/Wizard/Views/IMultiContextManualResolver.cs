namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	/// <summary>
	/// Resolves an action's contexts from the elements that are selected.
	/// </summary>
	public interface IMultiContextManualResolver : IActionContextManualResolver
	{
	}
}
