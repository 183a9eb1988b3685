namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The state of a repair connection; after the four that the truss files store (inactive,
	/// non-structural, structural, unknown), one fully processed.
	/// </summary>
	public enum RepConnectionStatus
	{
		FullyProcessed = 4
	}
}
