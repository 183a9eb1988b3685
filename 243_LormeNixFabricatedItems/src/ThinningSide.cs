namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The side of a member that a thinning cut removes material from.
	/// </summary>
	public enum ThinningSide
	{
		/// <summary>The member's front face (toward the wall's primary face) or its back face.</summary>
		Front,
		Back,
		/// <summary>The member's left or right long side in the wall's elevation.</summary>
		Left,
		Right
	}
}
