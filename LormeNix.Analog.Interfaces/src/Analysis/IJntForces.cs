using System.Collections.Generic;

namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The results at a joint for one load case and its sub cases.
	/// </summary>
	public interface IJntForces
	{
		IList<IJntForce> Forces { get; }
	}
}
