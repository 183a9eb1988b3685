namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A load applied at an analysis joint (no member of it is called yet).
	/// </summary>
	public interface IJntLoad
	{
	}
}
