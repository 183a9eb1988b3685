/*
 * Choices of which load cases apply, numbered 0 to 6 in declared order.
 */
namespace LormeNix.ModeledTruss
{
	public enum AppliedLoadCases
	{
		AllLoadCases,
		UserDefined,
		UnbalancedLoadCases,
		IfLoadTypeExist,
		IfMemberContainsLoadType,
		IfMemberContainsLiveLoad,
		AllLoadCasesMaxLoad,
	}
}
