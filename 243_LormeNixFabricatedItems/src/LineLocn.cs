namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a member's line lies across its depth.
	/// </summary>
	public enum LineLocn
	{
		Center
	}
}
