namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// NoChanges is the default. PropsOnlyNoRecut changes properties without recutting.
	/// </summary>
	public enum HoistZoneEditType
	{
		NoChanges,
		PropsOnlyNoRecut
	}
}
