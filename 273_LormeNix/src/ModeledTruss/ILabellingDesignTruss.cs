/*
 * Exposes a truss design's name and its label consolidation flag, both writable.
 */
using LormeNix.Analog.Interfaces;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ModeledTruss
{	
	public interface ILabellingDesignTruss
	{	
		bool TrussDesignLabelConsolidated { get; set;  }

		string Name { get; set; }
	}
}
