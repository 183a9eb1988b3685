using System;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// NumberingSystemSequenceType
	/// </summary>
	[Serializable]
	public enum NumberingSystemSequenceType
	{
		/// <summary>
		/// NonNumeric Numbering System
		/// </summary>
		NonNumeric,

		/// <summary>
		/// Numeric Numbering System
		/// </summary>
		Numeric,

		// An alpha part then a numeric one, as a default numbering system (part 137) has; appended.
		Sequence,
	}
}
