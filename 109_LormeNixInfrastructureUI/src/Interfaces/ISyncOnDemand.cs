/*
 * Exposes an array of entity types and a read-only inclusive indication flag.
 */
using System;

namespace LormeNix.Infrastructure.UI.Interfaces
{
	public interface ISyncOnDemand
	{
		Type[] EntityTypes { get; }
		
		bool InclusiveIndication { get; }
    }
}
