/*
 * Settings for a hinge plated truss: plated type, height and gap options, splice plate type,
 * minimum 45 degree butt cut, a field break joint with its gap, and an optional upper TC material
 * with its size.
 */
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ModeledTruss
{
	public interface IHingePlatedData
	{
		HingePlatedType HingePlatedType { get; }

		bool HeightRepresentsTopStub { get; }

		bool IncludeOverallHeightDifference { get; }

		float ProvidedHeight { get; }

		float FoldedHorizontalGap { get; }

		HingeSplicePlateType HingeSplicePlateType { get; }

		float Minimum45DegreeButtCut { get; }

		bool IsFieldBreakJoint { get; }

		float FieldBreakJointGap { get; }

		bool UseUpperTCMaterial { get; }

		float UpperTCMaterialSize { get; }

		ITrussMemberMaterial UpperTCMaterial { get; }
	}
}
