namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// How a member end is held in one direction of the analysis: free to move or constrained.
	/// </summary>
	public enum BoundaryCondition
	{
		Free,
		Constrained,
		// Part 302's names for a rotational end: rigid is constrained, released is free; pinned is its own.
		RIGID = Constrained,
		PINNED = 2,
	}
}
