namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A damaged section of a member, which may be the whole piece.
	/// </summary>
	public interface ISectionDamage : IMemberDamage
	{
		bool IsEntirePiece { get; }
	}
}
