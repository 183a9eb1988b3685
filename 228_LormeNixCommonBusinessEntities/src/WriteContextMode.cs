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
		NoLayoutSheet = 8
	}
}
