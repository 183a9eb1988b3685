namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The analysis model of a designed truss: its engineering joints, members and results per load case.
	/// </summary>
	public interface IAnalysisModel
	{
		System.Collections.Generic.IEnumerable<IEngrJoint> Joints { get; }

		// Read by the truss helpers (part 299): a chord's panels and their members.
		System.Collections.Generic.IEnumerable<IEngrChord> Chords { get; }
	}
}
