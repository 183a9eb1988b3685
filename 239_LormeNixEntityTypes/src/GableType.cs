namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating whether and what type of gable a truss is made with.
	/// </summary>
	public enum GableType
	{
		/// <summary>
		/// A truss of this type is a non-gabled truss.
		/// </summary>
		[NameTag("GT_None")]
		None = 0x0000,
		/// <summary>
		/// A truss of this type is a regular gabled truss.
		/// </summary>
		[NameTag("GT_Regular")]
		Regular = 0x0001,
		/// <summary>
		/// A truss of this type is a louvered gabled truss.
		/// </summary>
		[NameTag("GT_Louvered")]
		Louvered = 0x0002,
		/// <summary>
		/// A truss of this type is a raking gabled truss.
		/// </summary>
		[NameTag("GT_Raking")]
		Raking = 0x0003,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		FullGable,
		PartialGable,
	}
}
