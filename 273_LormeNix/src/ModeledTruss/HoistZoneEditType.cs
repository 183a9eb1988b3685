namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// NoChanges is the default. PropsOnlyNoRecut changes properties without recutting.
	/// </summary>
	public enum HoistZoneEditType
	{
		NoChanges,
		PropsOnlyNoRecut,
		// Read by the truss display properties (part 318) under these names.
		SmallImpact,
	}
}
