namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The analysis model of a designed truss: its engineering joints, members and results per load case.
	/// </summary>
	public interface IAnalysisModel
	{
		System.Collections.Generic.IEnumerable<IEngrJoint> Joints { get; }
	}
}
