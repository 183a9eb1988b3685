namespace LormeNix.TrussBase
{
	/// <summary>
	/// How much of a truss's design results is kept when it is saved; its values come with the truss
	/// (part 168), which reads them.
	/// </summary>
	public enum SaveTrussDesignResultMode
	{
		// The two the truss reads: nothing kept, or what reporting needs.
		None = 0,
		Reporting = 1,
		// The truss helpers' (part 299) statuses: the results are not saved for a design error.
		FAILED_SAVED_NO_DESIGN_ERRORS,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		saveDesignResultsDamagedGussetAdjustment,
	}
}
