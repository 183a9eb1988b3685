namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The failures found for a member of the analysis (no member of it is called yet).
	/// </summary>
	public interface IMbrFailFlags
	{
	}
}
