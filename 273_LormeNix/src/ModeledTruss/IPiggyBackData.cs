/*
 * Piggyback settings: build type, cap top chord extension, chord butt cuts, hinge plate height and
 * cap truss offset type.
 */
namespace LormeNix.ModeledTruss
{
	public interface IPiggyBackData
	{
		PiggyBackBuildType PiggyBackBuildType { get; }
		bool ExtendTopChordOfCapTruss { get; }
		float TopChordButtCut { get; }
		float BottomChordButtCut { get; }
		float HingePlateHeight { get; }
		PiggybackCapTrussOffsetType PiggybackCapTrussOffset { get; }
	}
}
