using System.Collections.Generic;

namespace LormeNix.Analogs.Analysis
{
	/// <summary>
	/// The deflections at a joint for one load case and its sub cases.
	/// </summary>
	public interface IJntDeflections
	{
		IList<IJntDeflection> Deflections { get; }
	}
}
