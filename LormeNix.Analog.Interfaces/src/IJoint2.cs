using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Analogs
{
	/// <summary>
	/// A joint of a truss's analog: where its chords and panels meet.
	/// </summary>
	public interface IJoint2
	{
		int iID { get; }

		/// <summary>
		/// The joint's point in the panel point system.
		/// </summary>
		Point2D Point { get; }

		/// <summary>
		/// The members that meet at the joint.
		/// </summary>
		IEnumerable<IMember> Members { get; }
	}
}
