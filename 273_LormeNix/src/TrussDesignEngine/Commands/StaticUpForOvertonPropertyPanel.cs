/*
 * Declares bevel edge choices and hinge detail tool license levels.
 */
namespace LormeNix.TrussDesignEngine.Commands
{
	public enum BevelEdge
	{
		Top,
		Bottom
	}

	public enum HingeDetailToolLicenseLevel
	{
		None,
		Basic,
		Advanced
	}
}
