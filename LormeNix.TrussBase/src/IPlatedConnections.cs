namespace LormeNix.TrussBase
{
	/// <summary>
	/// The plates of a truss.
	/// </summary>
	public interface IPlatedConnections
	{
	}
}
