/*
 * Creates an action context resolver for an expected context type.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution
{
	public interface IActionContextResolverFactory
	{
		IActionContextResolver Create(ActionContextType expectedType);
	}
}
