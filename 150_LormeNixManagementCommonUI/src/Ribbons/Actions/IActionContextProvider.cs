/*
 * Supplies either a single action context or a sequence of them.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
	using System.Collections.Generic;

	public interface IActionContextProvider
	{
		ActionContext GetSingleContext();
		IEnumerable<ActionContext> GetMultipleContexts();
	}
}
