/*
 * Exposes a writable index of the original reporting condition for a design truss.
 */
using LormeNix.Common.BusinessEntities;

namespace LormeNix.ModeledTruss
{
	public interface IMDSMDesignTruss
	{
		int OriginalReportingConditionIndex { get; set; }
	}
}
