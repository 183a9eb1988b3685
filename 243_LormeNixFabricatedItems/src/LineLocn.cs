namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a member's line lies across its depth.
	/// </summary>
	public enum LineLocn
	{
		Center,
		// Read by the truss analog (part 274): the member's net line.
		NET_LOCN
	}
}
