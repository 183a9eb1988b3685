using System;

namespace LormeNix.Common.BusinessEntities
{
	/// <summary>
	/// Types of images that have been stored
	/// </summary>
	[Serializable]
	[Flags]
	public enum ImageUsages
	{
		/// <summary>
		/// Invalid is 0, so a flag test against it always fails.
		/// </summary>
		Invalid = 0,
		Thumbnail = 1,
		Snapshot = 2,
		All = Thumbnail | Snapshot,
	}
}
