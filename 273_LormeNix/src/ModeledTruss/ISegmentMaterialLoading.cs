/*
 * Describes material loading on one segment: material name, load value and type, and location
 * points. It also gives the general restraint fixing, edge, stiffness and spacing, the actual
 * restraints and a user-defined flag.
 */
using LormeNix.Analog.Interfaces;
using LormeNix.Geometry;
using LormeNix.Engineering.Loading;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface ISegmentMaterialLoading
	{
		// these segment things are described by ANALOG
		string MaterialName { get; }
		float LoadValue { get; }
		SegmentLoadingType LoadingType { get; }

		Point2D[] Location { get; }

		MaterialLoadingProperties.FixingMethod GeneralRestraintFixingMethod { get; }

		MaterialLoadingProperties.RestraintEdge GeneralRestraintEdge { get; }

		float GeneralRestraintStiffness { get; }

		MaterialLoadingProperties.SpacingMethod GeneralRestraintSpacingMethod { get; }

		float GeneralRestraintSpacing { get; }

		List<ISingleRestraint> ActualRestraints { get; }
		bool IsUserDefinedMaterial { get; }
	}
}
