namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a member end is bevelled; None is the default.
	/// </summary>
	public enum BevelType
	{
		None = 0,
		Single,
		Double,
		Triple,
		Complement,
		Miter,
		Square,
		StraightIn,
		StraightOut,
		// Read by part 280: a bevel cut by both of its lines.
		DoubleLine,
		// Read by part 095: the end cut kinds it tells apart when a member's bevels leave it open.
		Other,
		Level,
		Plumb,
		// Read by the job conversion (part 287): a bevel of two members meeting in a T, and its base.
		T,
		B,
	}
}
