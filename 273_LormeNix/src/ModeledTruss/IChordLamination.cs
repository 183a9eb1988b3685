/*
 * A member laminated to a chord, given by its label, its segment and its material.
 */
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase.Interfaces;

namespace LormeNix.ModeledTruss
{
	public interface IChordLamination
	{
		string LaminatedMemberLabel { get; }

		LineSeg2D LaminatedMemberSegment { get; }

		IMaterial LaminatedMemberMaterial { get; }
	}
}
