/*
 * Relates a truss to a labeling master truss. It gives the master's ID and an offset, and says
 * which webs, splices, chord materials, lumber and plates follow the master, plus a Copy method.
 */
using LormeNix.Geometry;
using LormeNix.Loading;
using LormeNix.Analog.Interfaces;
using LormeNix.TrussDesignEngine.Commands;
using System;

namespace LormeNix.ModeledTruss
{
	public interface IMasterVariantRelationshipInformation
	{
		IMasterVariantRelationshipInformation Copy();
		Guid LabelingMaster { get; }
		float LabelingVariantOffset { get; }
		bool AlignWebsWithMaster { get; }
		AlignCommand.SpliceAlignmentOption AlignSplicesWithMaster { get; }
		bool AlignChordMaterialsWithMaster { get; }
		bool MatchLumberWithMaster { get; }
		bool MatchPlatesWithMaster { get; }
	}
}
