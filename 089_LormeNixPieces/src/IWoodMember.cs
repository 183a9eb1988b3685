using LormeNix.FabricatedItems;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A wood member of a truss: its end cuts, long bevels, and whether it is a scab repair or
	/// folds for shipping.
	/// </summary>
	public interface IWoodMember
	{
		ICutEnd EndCut1 { get; }

		ICutEnd EndCut2 { get; }

		bool IsScabRepair { get; }

		bool IsFoldableMember { get; }

		IMitreLong MitreLong { get; }
		bool IsDamagedMember { get; }
		// Read by the North American truss helper (part 189): the kind and outline of the wood member.
		MemberType MemberType { get; }
		LormeNix.Geometry.Polygon2D Polygon { get; }
		System.Collections.Generic.IEnumerable<LormeNix.FabricatedItems.Interfaces.IMemberDamage> Damages { get; }
		// The piece the member is (part 215's bevel notes read its material).
		IPiece Piece { get; }
	}
}
