namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A panel of a truss's analysis model.
	/// </summary>
	public interface IEngrPanel
	{
		// Read by the truss helpers (part 299).
		System.Collections.Generic.IEnumerable<IEngrMember> Members { get; }
	}
}
