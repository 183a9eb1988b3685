namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The long-edge bevels of a member.
	/// </summary>
	public interface IMitreLong
	{
		/// <summary>
		/// Whether the member has a long bevel at the given edge and face, with its angle, offset
		/// and display method.
		/// </summary>
		bool HasBevel { get; }
    bool HasSpecifiedBevel(bool isBeveledAtBottom, bool isBeveledInFront, out float angle, out float offset, out BevelAngleDisplayMethod bevelAngleDisplayMethod);
	}
}
