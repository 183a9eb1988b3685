namespace LormeNix.TrussBase
{
	/// <summary>
	/// The plates of a truss.
	/// </summary>
	public interface IPlatedConnections
	{
		System.Collections.Generic.IEnumerable<LormeNix.Pieces.IPlatedConnection> AllPieces();
	}
}
