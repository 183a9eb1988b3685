using System;

namespace Daldaren.SuiteHelpers
{
	/// <summary>
	/// Defines functions called when materials need to know about cost wastage.
	/// </summary>
	public interface IMaterialCostWastageSelection
	{
		/// <summary>
		/// Returns the id of the cost wastage scheme in use.
		/// </summary>
		Guid GetCostWastageSchemeId();
	}
}
