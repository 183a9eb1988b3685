using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Girder loading method
	/// </summary>
	[Serializable]
	[Flags]
	public enum GirderLoadingMethod
	{
		/// <summary>Not a girder</summary>
		None = 0,
		/// <summary>Include the headers during design-layout</summary>
		Layout = 1,
		/// <summary>Include the headers during design-special loads</summary>
		SpecialLoads = 2,
		/// <summary>Include the headers during design-special loads layout</summary>
		SpecialLoadsLayout = 3,
		/// <summary>Manually apply the headers loads to the girder.</summary>
		ManualLayoutGirder = 4,
		/// <summary>True Girder</summary>
		TrueGirder = 7,
		/// <summary>Loads only. No headers.</summary>
		LoadsOnlyLayoutGirder = 8,
		/// <summary>Layout only. No headers.</summary>
		LayoutLoadsGirder = 9,
		/// <summary>Drop top kind of girder</summary>
		DropTopKindOfGirder = 16
	}
}
