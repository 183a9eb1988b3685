namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The outcome of placing a repair gusset from two picked points.
	/// </summary>
	public enum GussetSolutionResult
	{
		// Read by part 324's gusset line type command: a gusset was fitted, or none could be.
		SolutionFound,
		NoSolutionFound,
	}
}
