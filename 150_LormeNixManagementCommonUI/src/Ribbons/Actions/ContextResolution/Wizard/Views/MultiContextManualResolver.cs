namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Resolves an action's contexts from the elements that are selected: those of the requested
	/// type, or the empty context where none is.
	/// </summary>
	internal sealed class MultiContextManualResolver : IMultiContextManualResolver
	{
		private readonly IActionContextProvider _contextProvider;

		public MultiContextManualResolver(IActionContextProvider contextProvider)
		{
			_contextProvider = contextProvider;
		}

		public IEnumerable<ActionContext> Resolve(ActionContextType contextType)
		{
			var selected = (_contextProvider.GetMultipleContexts() ?? Enumerable.Empty<ActionContext>()).Where(c => c.Type == contextType).ToList();
			return selected.Count > 0 ? selected : new List<ActionContext> { ActionContext.Empty };
		}
	}
}
