namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a repair sits along its member; after the three that the truss files store (below -1,
	/// centre 0, above 1), not yet set.
	/// </summary>
	public enum RepairMedialJustification
	{
		// The three by the names part 324's repair ghost geometry reads: flush against the face
		// (the patch above its point), centred on it, from the face toward the centre (below).
		FaceToCenter = -1,
		Centered = 0,
		FaceFlush = 1,
		UNDEFINED = 2,
		// The centred position under the name part 215's repair scab properties read.
		Midpoint = Centered
	}
}
