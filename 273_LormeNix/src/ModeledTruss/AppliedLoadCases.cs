namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Sets which load cases a load is applied to.
	/// </summary>
	public enum AppliedLoadCases
	{
		AllLoadCases,
		UserDefined,
		UnbalancedLoadCases,
		IfLoadTypeExist,
		IfMemberContainsLoadType,
		IfMemberContainsLiveLoad,
		AllLoadCasesMaxLoad,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		ALL_CASES = AllLoadCases,
	}
}
