namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A member piece that is a fastener (nails, screws) of a framing model item.
	/// </summary>
	public interface IFastenerMemberPiece : IMemberPiece
	{
		/// <summary>
		/// Whether the fastener attaches the supported member (of a hanger); part 182's import
		/// places such fasteners with the hanger.
		/// </summary>
		bool IsAttachingSupportedMember { get; }


		/// <summary>
		/// How many fasteners the piece stands for (part 266's export counts them).
		/// </summary>
		int Quantity { get; }
	}
}
