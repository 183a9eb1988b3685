/*
 * A design results item that can enumerate engineering members from the analysis namespace.
 */
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IAnalogInfoDesignResultsItem
	{
        IEnumerable<Analogs.Analysis.IEngrMember> EngineeringMembers();
	}
}
