/*
 * Creates manual resolvers, either from a current context and an expected type, or for resolving
 * multiple contexts of one type.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	public interface IActionContextManualResolverFactory
	{
		IActionContextManualResolver Create(ActionContext currentContext, ActionContextType expectedType);

		IActionContextManualResolver CreateForMultiContextResolution(ActionContextType expectedType);
	}
}
