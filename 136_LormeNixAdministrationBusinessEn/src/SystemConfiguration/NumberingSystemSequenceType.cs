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
		Numeric
	}
}
