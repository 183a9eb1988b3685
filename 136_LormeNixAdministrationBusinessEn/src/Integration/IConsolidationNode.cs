using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// IConsolidationNode
	/// </summary>
	public interface IConsolidationNode
	{
		/// <summary>
		/// Get/Set method for Aggregate Flag
		/// </summary>
		bool Aggregate { get; set; }

		/// <summary>
		/// Accumulation Scheme Id
		/// </summary>
		Guid AccumulationSchemeId { get; set; }

		/// <summary>
		/// Accumulation Group Settings
		/// </summary>
		List<AccumulationGroupSetting> AccumulationGroupSettings { get; }

		/// <summary>
		/// Accumulation Group Scheme ID
		/// </summary>
		Guid AccumulationGroupSchemeId { get; set; }
	}
}
