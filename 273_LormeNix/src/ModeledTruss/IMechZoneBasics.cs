/*
 * Lists the basic settings of a mechanical zone. These cover its size, collar tie and stacked BC
 * options, floor loads, AC loading and where it applies, threshold height and offset, unit mass
 * and capacity, runner count, and whether the top chord or decking supports it.
 */
namespace LormeNix.ModeledTruss
{	
	public interface IMechZoneBasics
	{
		bool MaintainWebs { get; }
		float Length { get; }
		float Width { get; }
		float Height { get; }
		MechZoneCollarTieOption CollarTieOption { get; }
		float CollarTieButtCutt { get; }
		bool UnInhabitable { get;  }
		MechZoneStackedBCType StackedBCType { get; }
		float StackedBCLength { get; }
		float FloorLiveLoad { get; }
		float FloorDeadLoad { get; }

		MechZoneACLoadType ACLoadingType { get; }
		float AC_UserLoad { get; }
		float AC_UserWidth { get; }

		float AC_CenterlineLocation { get; }

		MechZoneACAppliedLocation AC_AppliedLocation { get; }
		float LowerThresholdHeight { get; }
		float LowerThresholdOffset { get; }

		float UnitMass { get; }
		float UnitCapacity { get; }

		int RunnerQuantity { get; }
		bool IsSupportedByTopChord { get; }
		bool IsSupportedByDecking { get; }
	}
}
