namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a gusset repair's offsets from its reference point are read: along the X and Y axes, or
	/// along and across its angle.
	/// </summary>
	public enum RepairOffsetDir
	{
		Orthogonal,
		Polar,
		// The name part 215's repair gusset display properties read it by.
		Parallel = Polar,
		// A repair scab's offsets (part 215's scab properties and entity): along its member, from its
		// reference line, or to the negative side.
		ParallelToMember,
		FromReferenceLine,
		Negative
	}
}
