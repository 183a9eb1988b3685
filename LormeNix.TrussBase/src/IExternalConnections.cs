namespace LormeNix.TrussBase
{
	/// <summary>
	/// The external connections (hangers, hold-downs, nails) of a truss.
	/// </summary>
	public interface IExternalConnections
	{
	}
}
