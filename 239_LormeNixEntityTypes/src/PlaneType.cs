namespace LormeNix.EntityTypes
{
	/// <summary>
	/// Describes the type of plane.
	/// </summary>
	public enum PlaneType
	{
		/// <summary>
		/// The plane represented here is a roof plane.
		/// </summary>
		[NameTag("PT_Roof")]
		RoofPlane = 0,
		/// <summary>
		/// The plane represented here is a ceiling plane.
		/// </summary>
		[NameTag("PT_Ceiling")]
		CeilingPlane = 1,
		/// <summary>
		/// The plane represented here is a piggyback plane.
		/// </summary>
		[NameTag("PT_Piggy")]
		PiggybackPlane = 2,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Planar,
	}
}
