namespace LormeNix.TrussBase
{
	/// <summary>
	/// A truss design: what the persistence, framing model and management interfaces hand on of a truss.
	/// </summary>
	public interface ITruss
	{
	}
}
