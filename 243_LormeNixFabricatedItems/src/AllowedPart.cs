namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The part a repair may be made of, as its allowed part number stores it (none 0).
	/// </summary>
	public enum AllowedPart
	{
		None = 0
	}
}
