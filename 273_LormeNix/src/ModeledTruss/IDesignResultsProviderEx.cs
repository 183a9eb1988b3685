/*
 * Extends the results provider with ply to ply and per joint force connection notes, joint
 * reactions, the loads of a modeled truss, the largest vertical global deflection and the largest
 * horizontal bearing displacement.
 */
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IDesignResultsProviderEx : IDesignResultsProvider
	{
		string GetPlyToPlyConnectionNote(IDesignTruss trussDesign);

		string GetForcesConnectionNote(IDesignTruss trussDesign, int jointID);

		ITrussReaction[] GetJointReactionData(IDesignTruss trussDesign);

		List<ITrussLoad> GetACLoads(IModeledTruss modeledTruss);

		IDeflectionDesignResultItem GetVerticalMaxGlobalDeflection(IDesignTruss trussDesign);

		IJointDesignResultItem GetMaxHorizontalBearingDisplacement(IDesignTruss trussDesign);
	}
}
