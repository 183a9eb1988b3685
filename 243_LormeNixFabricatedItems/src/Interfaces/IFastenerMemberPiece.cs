namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A member piece that is a fastener (nails, screws) of a framing model item.
	/// </summary>
	public interface IFastenerMemberPiece
	{
		/// <summary>
		/// How many fasteners the piece stands for (part 266's export counts them).
		/// </summary>
		int Quantity { get; }
	}
}
