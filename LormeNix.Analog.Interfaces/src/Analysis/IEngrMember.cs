namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// A member of a truss's analysis model, with its end joints and results.
	/// </summary>
	public interface IEngrMember
	{
		IEngrJoint StartJoint { get; }
		IEngrJoint EndJoint { get; }
		IBoundaryInformation StartBoundaryInformation { get; }
		IBoundaryInformation EndBoundaryInformation { get; }
		System.Collections.Generic.IEnumerable<LormeNix.FabricatedItems.ITrussMember> TrussMembers { get; }
	}
}
