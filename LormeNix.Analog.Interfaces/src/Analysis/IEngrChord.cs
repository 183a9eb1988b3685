namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A chord of a truss's analysis model, between its end joints.
	/// </summary>
	public interface IEngrChord
	{
		IEngrJoint StartJoint { get; }
		IEngrJoint EndJoint { get; }
		System.Collections.Generic.IEnumerable<IEngrPanel> Panels { get; }
	}
}
