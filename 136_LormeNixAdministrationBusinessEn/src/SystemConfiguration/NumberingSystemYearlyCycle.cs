using System;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// NumberingSystemYearlyCycle
	/// </summary>
	[Serializable]
	public enum NumberingSystemYearlyCycle
	{
		/// <summary>
		/// Calendar run from Jan 1 - Dec 31.
		/// </summary>
		Calendar = 1,

		/// <summary>
		/// Fiscal run from July 1 - June 30.
		/// </summary>
		Fiscal = 0
	}
}
