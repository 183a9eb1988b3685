namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How a member's line is drawn.
	/// </summary>
	public enum LineType
	{
		Solid
	}
}
