/*
 * Resolves action contexts of a requested type into zero or more results.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	using System.Collections.Generic;

	public interface IActionContextManualResolver
	{
		IEnumerable<ActionContext> Resolve(ActionContextType contextType);
	}
}
