/*
 * Sorts a fixing's design failures by kind: hanger design statuses in four lists, product usage
 * statuses, and one log per standard connection, plus a separate Count.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
	public interface IDesignFailureLog : ICloneable
	{
		//Accessors
		List<HangerDesignStatus> DesignFailures{get;}

		List<HangerDesignStatus> GeneralDesignFailures { get; }

		List<HangerDesignStatus> SingleReactionCheckFailures { get; }

		List<HangerDesignStatus> OverallReactionCheckFailures { get; }

		List<ProductUsageCheckStatus> UsageFailures{get;}

		List<IStandardConnectionLog> StandardConnectionLogs { get; }

		int Count { get; }
	}
}
