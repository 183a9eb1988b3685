namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The design state of a repair or of one of its connections; a new one is not marked.
	/// </summary>
	public enum RepairStatus
	{
		NotMarked,
		// Part 215's repair scab entity draws a scab by these: one not (yet) repaired is the new,
		// unmarked one; then a designed scab and a failed one.
		NotRepaired = NotMarked,
		Scab = 1,
		FailedScab = 2
	}
}
