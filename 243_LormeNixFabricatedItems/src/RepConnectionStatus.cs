namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The state of a repair connection; after the four that the truss files store (inactive,
	/// non-structural, structural, unknown), one fully processed.
	/// </summary>
	public enum RepConnectionStatus
	{
		// A connection left out of the repair (as the truss serialization's), and one that must stay
		// (part 215's repair connection grid locks its status).
		Inactive = 0,
		Mandatory = 5,
		FullyProcessed = 4
	}
}
