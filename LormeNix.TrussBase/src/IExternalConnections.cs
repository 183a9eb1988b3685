namespace LormeNix.TrussBase
{
	/// <summary>
	/// The external connections (hangers, hold-downs, nails) of a truss.
	/// </summary>
	public interface IExternalConnections
	{
		/// <summary>
		/// Every external connection of the truss (hangers, hold-downs and nails together).
		/// </summary>
		System.Collections.Generic.IEnumerable<LormeNix.Pieces.IExternalConnectionInfo> AllExternalConnections();
	}
}
