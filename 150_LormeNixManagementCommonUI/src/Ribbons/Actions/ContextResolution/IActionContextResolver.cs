/*
 * Resolves contexts starting from a current context, or manually without one.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	using System.Collections.Generic;

	public interface IActionContextResolver
	{
		IEnumerable<ActionContext> Resolve(ActionContext currentContext);
		IEnumerable<ActionContext> ManualResolve();
	}
}
