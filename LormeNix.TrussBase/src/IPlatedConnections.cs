namespace LormeNix.TrussBase
{
	/// <summary>
	/// The plates of a truss.
	/// </summary>
	public interface IPlatedConnections
	{
		System.Collections.Generic.IEnumerable<LormeNix.Pieces.IPlatedConnection> AllPieces();

		// Read by part 139's costing; part 300's plate collections hold them.
		int Count { get; }

		LormeNix.Pieces.IPlatedConnection this[int iIndex] { get; }
	}
}
