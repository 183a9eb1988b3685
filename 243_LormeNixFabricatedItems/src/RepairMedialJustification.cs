namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a repair sits along its member; after the three that the truss files store (below -1,
	/// centre 0, above 1), not yet set.
	/// </summary>
	public enum RepairMedialJustification
	{
		UNDEFINED = 2
	}
}
