namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a notch cut into a member.
	/// </summary>
	public enum NotchType
	{
	}
}
