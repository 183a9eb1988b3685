using System;
using System.Collections.Generic;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A member of a fabricated item: a chord, web, stud or other piece cut from one material.
	/// </summary>
	public interface IMember : IPiece
	{
		// Read by the job conversion (part 287).
		string InternalLabel { get; }

		IEnumerable<INotch> Notches { get; }

		Polygon2D Polygon { get; }

		Guid ID { get; }

		IMaterial Material { get; }

		MemberType MemberType { get; }

		/// <summary>
		/// The number of outline points on the member's first end (they come first in the polygon).
		/// </summary>
		int PointsOnEnd0 { get; }

		// Read by the truss helpers (part 299) through IMember (moved from ITrussMember).
		IEnumerable<IBevel> Bevels { get; }

		// Read by the North American truss helper (part 189) through IMember.
		int Layer { get; }

		bool IsStructural { get; }
	}
}
