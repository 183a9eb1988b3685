namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Whether the web optimization was tried on a member, and how it ended.
	/// </summary>
	public enum WebOptimized
	{
		None
	}
}
