namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The results of an analysis model packed per load case, to be handed back to it (no member of it is called yet).
	/// </summary>
	public interface ILoadCaseDataSerialization
	{
	}
}
