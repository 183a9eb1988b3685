namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a repair sits across its member; after the three that the truss files store (left -1,
	/// centre 0, right 1), not yet set.
	/// </summary>
	public enum RepairLateralJustification
	{
		// The three by the names part 324's repair ghost geometry reads: from the second lump to
		// the first (the patch left of its point), centred on it, from the first to the second.
		Lump1ToLump2 = -1,
		Centered = 0,
		Lump2ToLump1 = 1,
		UNDEFINED = 2,
		// The centred position under the name part 215's repair scab properties read.
		Center = Centered
	}
}
