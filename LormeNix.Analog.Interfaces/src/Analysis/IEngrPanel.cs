namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A panel of a truss's analysis model (no member of it is called yet).
	/// </summary>
	public interface IEngrPanel
	{
	}
}
