/*
 * How much of a design truss changed: nothing, only its design status, or all of it.
 */
namespace LormeNix.ModeledTruss
{
	public enum DesignTrussChangeType
	{
		None,
		DesignStatus,
		All
	}
}
