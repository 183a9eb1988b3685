namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a notch cut into a member (numbered as the truss files store them).
	/// </summary>
	public enum NotchType
	{
		None,
		Birdsmouth,
		Taper,
		Butterfly,
		// Read by the job conversion (part 287).
		Notch,
		Kerf,
		Scarf,
		SinglePly,
		Fabricated,
		// Read by the truss helpers (part 299): the notches a scab truss cuts on either face.
		BackScabTruss,
		FrontScabTruss,
		// Part 204: a notch of any outline (a wall member's), after the scab notches.
		Irregular = FrontScabTruss + 1,
	}
}
