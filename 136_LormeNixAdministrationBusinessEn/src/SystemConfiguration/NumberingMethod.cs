using System;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// NumberingMethod
	/// </summary>
	[Serializable]
	public enum NumberingMethod
	{
		/// <summary>
		/// Manual
		/// </summary>
		Manual,

		/// <summary>
		/// Auto
		/// </summary>
		Auto,

		/// <summary>
		/// Auto with Edit
		/// </summary>
		AutoWithEdit,

		/// <summary>
		/// Auto with Edit Prompt
		/// </summary>
		AutoWithEditPrompt,
		// A fixed prefix only, the one method that needs no reference tokens (part 135's rule), appended.
		Prefix,
		AutoWithOverride,
		Automatic,
		Both,
		BranchManual,
		Database,
		Fixed,
		ManualRestart,
		None,
		Prompted,
		Sequential,
		SequentialBySelection,
		Suffix,
		System,
		User,
		UserDefined
	}
}
