/*
 * The inputs a custom detail is simulated from: truss application and build type, roof and ceiling
 * slopes, heel height, cantilever and overhang lengths, bearing size, heel and splicing methods,
 * an overhang bearing flag with its X and Y, and the TC, BC and end vertical materials.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface ICustomDetailSimulatedInformation
	{
		TrussType ApplicationType { get; }

		CustomDetailCondition DetailCondition { get; }

		TrussBuildType BuildType { get; }

		float RoofSlope { get; }

        float CeilingSlope { get; }

		float HeelHeight { get; }

		float CantileverLength { get; }

		float OverhangLength { get; }

		float BearingSize { get; }

		CustomDetailHeelMethod HeelMethod { get; }

		CustomDetailSplicingMethods SplicingMethod { get; }

		bool HasOverhangBearing { get; }

        float OverhangBearingX { get; }

        float OverhangBearingY { get; }

		IMaterial TCMaterial { get; }

		IMaterial BCMaterial { get; }

		IMaterial EndVerticalMaterial { get; }
	}
}
