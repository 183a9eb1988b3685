using LormeNix.Pieces;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Listed from best to worst. OK is 0 and is the default.
	/// </summary>
	public enum DesignResultItemStatus
	{
		OK,
		Warning,
		Failure,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		Ignore = 3,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Severe,
	}
}
