/*
 * Returns three groups of truss members: reference lines, removed members and site-cut members.
 */
using LormeNix.FabricatedItems;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{	
	public interface INonFabricatedMembers
	{		
		IEnumerable<ITrussMember> ReferenceLines();
		IEnumerable<ITrussMember> RemovedMembers();
		IEnumerable<ITrussMember> SiteCutMembers();
	}
}
