using System.Collections.Generic;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The fastenings that join the plies of a truss: along the members, at the joints, and bolts.
	/// </summary>
	public interface IPlyToPlyFastening
	{
		IEnumerable<IMemberFastening> MemberFastenings { get; }

		IEnumerable<IMemberFastening> JointFastenings { get; }

		IEnumerable<IMemberFastening> MemberBoltings { get; }
	}
}
