namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The outcome of placing a repair gusset from two picked points.
	/// </summary>
	public enum GussetSolutionResult
	{
	}
}
