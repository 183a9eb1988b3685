namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a member.
	/// </summary>
	public enum MemberType
	{
		// Read by the North American building codes (part 226): a member that exists in the truss.
		Real,
	}
}
