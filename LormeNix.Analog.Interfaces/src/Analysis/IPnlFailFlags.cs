namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The failures found for a panel of the analysis (no member of it is called yet).
	/// </summary>
	public interface IPnlFailFlags
	{
	}
}
