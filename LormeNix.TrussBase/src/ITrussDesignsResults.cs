namespace LormeNix.TrussBase
{
	/// <summary>
	/// The design results of a job's trusses, as a job file keeps them.
	/// </summary>
	public interface ITrussDesignsResults
	{
	}
}
