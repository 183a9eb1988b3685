namespace LormeNix.FabricatedItems.Interfaces
{
	/// <summary>
	/// A member piece that is a fastener (nails, screws) of a framing model item.
	/// </summary>
	public interface IFastenerMemberPiece
	{
	}
}
