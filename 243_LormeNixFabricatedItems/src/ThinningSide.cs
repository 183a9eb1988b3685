namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The side of a member that a thinning cut removes material from.
	/// </summary>
	public enum ThinningSide
	{
	}
}
