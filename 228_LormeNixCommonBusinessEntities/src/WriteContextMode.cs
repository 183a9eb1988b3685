using System;

namespace LormeNix.Common.BusinessEntities
{
	/// <summary>
	/// Flags with no zero member; Full is 1, so a default value of 0 names no mode.
	/// </summary>
	[Serializable]
	[Flags]
	public enum WriteContextMode
	{
		Full = 1,
		NoDesignResults = 2,
		NoPDFTrace = 4,
		NoLayoutSheet = 8,
		// A save that may carry a configuration's additional data beside the job (part 296).
		SupportsAdditionalData = 16,
		// The job file writer's modes (part 296): a plain save of objects, and a save of a job that
		// is read back and worked on.
		ReadWrite = Full | SupportsAdditionalData,
	}
}
