/*
 * Settings for a hip infill overframe: setdown and whether it is vertical, overframe type, whether
 * the ear is retained, stud spacing method and spacing, minimum stud length, and sheathing area,
 * ply count and material.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
	public interface IHipInfillOverframe
	{
		float OverframeSetdown { get; }

		bool IsSetdownVertical { get; }

		OverframeType HipOverframeType { get; }

		bool IsRetainEar { get; }

		SpacingMethod SpacingMethod { get; }

		float VerticalStudSpacing { get; }

		float MinStudLength { get; }

		SheathArea SheathArea { get; }

		int SheathPlys { get; }

		IMaterial SheathMaterial { get; }
	}
}
