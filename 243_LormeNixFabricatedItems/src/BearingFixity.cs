namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a bearing holds the truss; a new bearing is Fixed.
	/// </summary>
	public enum BearingFixity
	{
		Fixed,
		Continuous,
		Outrigger,
		Uplift,
		Lateral,
		// Read by part 108: a bearing that takes no uplift.
		Movable3,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Roll,
		PinnedRoll,
	}
}
