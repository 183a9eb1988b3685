namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a member; a member of no kind yet is MEMBER_UNDEFINED (-1, as the truss files
	/// store it).
	/// </summary>
	public enum MemberType
	{
		MEMBER_UNDEFINED = -1,
		// Read by the North American building codes (part 226): a member that exists in the truss.
		Real,
	}
}
