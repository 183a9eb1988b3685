namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// How a member end is held in one direction of the analysis: free to move or constrained.
	/// </summary>
	public enum BoundaryCondition
	{
		Free,
		Constrained
	}
}
