namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a member.
	/// </summary>
	public enum MemberType
	{
	}
}
