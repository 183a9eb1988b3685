/*
 * Settings for a fake outlooker: its method, whether it is notched and where the notch is measured
 * from, offsets from the left and the right, member depth, spacing, orientation and secondary top
 * chord material.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss
{
	public interface IFakeOutlooker
	{
		OutlookerMethod OutlookerMethod { get; }

		bool Notch { get; }

		float OffsetFromLeft { get; }

		float OffsetFromRight { get; }

		SpacingMethod NotchFrom { get; }

		float MemberDepth { get; }

		float Spacing { get; }

		Orientation Orientation { get; }

		IMaterial SecondaryTopChordMaterial { get; }
	}
}
