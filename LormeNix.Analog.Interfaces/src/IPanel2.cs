namespace LormeNix.Analogs
{
	/// <summary>
	/// A panel of a truss's analog: the stretch of a chord between two joints.
	/// </summary>
	public interface IPanel2
	{
	}
}
