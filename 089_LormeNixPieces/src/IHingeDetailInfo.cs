using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A hinge detail of a truss, as the truss's pieces hand it on (part 168's HingeDetailInfo
	/// implements these members explicitly).
	/// </summary>
	public interface IHingeDetailInfo
	{
		HingeFieldDetailType HingeType { get; }
		IWoodMember PrimaryMember { get; }
		IWoodMember SecondaryMember { get; }
		IMember GapMember { get; }
		IMLine PerpendicularLine { get; }
		List<IMLine> MiscellaneousLines { get; }
		List<int> End { get; }
		bool IsOnSplice { get; }
		IMLine HingeHeightLine { get; }
		IWoodMember OriginMember { get; }
		HingeFieldDetailMeasureUsing MeasureUsing { get; }
		float HingeHeight { get; }
		float MemberLengthAbove { get; }
		float MemberLengthBelow { get; }
		Point2D? Location { get; }
		int DetailID { get; }
		bool IsMovable { get; }
		bool IsSpliceRequired { get; }
		float GapWidth { get; }
	}
}
