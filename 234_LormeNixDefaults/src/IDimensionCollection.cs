using System.Collections.Generic;

namespace LormeNix.Defaults
{
	/// <summary>
	/// The dimension lines of a truss.
	/// </summary>
	public interface IDimensionCollection : IEnumerable<IDimension>
	{
		IDimension this[int index] { get; }
	}
}
