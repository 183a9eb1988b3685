using System.Collections.Generic;
using LormeNix.EntityTypes;
using LormeNix.Geometry;

namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A member of a truss (a bearing snaps to one): its part number, its lines and the cut lines
	/// at each end.
	/// </summary>
	public interface ITrussMember : IMember
	{
		// Read by the job conversion (part 287); the bevels (IMember's) also by the truss library (part 095).
		string Label { get; }
		string ExternalLabel { get; }
		bool HasInfiniteEnd { get; }

		int PartNumber { get; }

		IEnumerable<IMLine> MLine { get; }

		IEnumerable<IMLine> StartCutLines { get; }

		IEnumerable<IMLine> EndCutLines { get; }

		/// <summary>
		/// Whether the member is a heel member.
		/// </summary>
		bool IsHeelMbr { get; }

		/// <summary>
		/// Whether the member belongs to a detail; unknown when not set.
		/// </summary>
		bool? IsDetailMember { get; }

		/// <summary>
		/// The member's role in its entity type (chord, web, kerf member, ...).
		/// </summary>
		EntityTypeMember EntityMemberType { get; }

		/// <summary>
		/// The role the member takes by default (its pieces' kind, part 281); part 318 reads it.
		/// </summary>
		EntityTypeMember DefaultEntityTypeMember { get; }

		/// <summary>
		/// The member's angle to the horizontal.
		/// </summary>
		float Angle { get; }

		/// <summary>
		/// The member's outline.
		/// </summary>
		Polygon2D Polygon { get; }

		bool IsOnFlat { get; }

		/// <summary>
		/// Whether the member is cut as a turbo web (part 215's repair scab entity shades its solid
		/// smooth); part 281's members hold it.
		/// </summary>
		bool IsTurbowebCut { get; }

		// Read by part 139's costing.
		LormeNix.Materials.Common.MaterialKey MaterialKey { get; }
	}
}
