/*
 * Exposes a writable list of consolidation group IDs for a truss.
 */
using LormeNix.Common.BusinessEntities;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IMDSMTruss
	{
		List<Guid> ConsolidationGroupIDs { get; set; }
	}
}
