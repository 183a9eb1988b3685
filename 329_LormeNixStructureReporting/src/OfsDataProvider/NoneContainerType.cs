/*
 * Lists three container kinds: multi-family unit, bundle, truss assembly.
 */
namespace LormeNix.Structure.Reporting.OfsDataProvider
{
	public enum NoneContainerType
	{
		MultiFamilyUnit,
		Bundle,
		TrussAssembly
	}
}
