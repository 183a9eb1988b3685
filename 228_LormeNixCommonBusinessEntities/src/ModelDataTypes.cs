using System;

namespace LormeNix.Common.BusinessEntities
{
	[Serializable]
	[Flags]
	public enum ModelDataTypes
	{
		/// <summary>
		/// Each part is one bit; All must be extended when a new part is added.
		/// </summary>
		Invalid = 0,
		CreationData = 1,
		Defaults = 1 << 1,
		Model = 1 << 2,
		Trusses = 1 << 3,
		Images = 1 << 4,
		Annotations = 1 << 5,
		TalmeRa = 1 << 6,
		UserEngineeringSettings = 1 << 7,
		ViewerPrimitives= 1 << 8,
		TrussDesignResults = 1 << 9,
		// The plate sets of the trusses (part 294's truss file).
		PlateSets = 1 << 10,
        All = CreationData | Defaults | Model | Trusses | Images | Annotations | TalmeRa | UserEngineeringSettings | ViewerPrimitives | TrussDesignResults | PlateSets,
        // The same sections under the names the structure job reader (part 296) and its callers use.
        Job = Model, JobHeader = Model, Structure = Model,
        TrussDefaults = Defaults, JobData = Defaults,
        BccInformation = TalmeRa, BCCData = TalmeRa, BCCConnectSynch = TalmeRa,
        UserEngSettings = UserEngineeringSettings, UserEngineeringSetting = UserEngineeringSettings,
        Results = TrussDesignResults, DesignResults = TrussDesignResults,
        // Part 294's names.
        Truss = Trusses, Image = Images,
        // Part 185: the settings of a multi-model job (a new bit, outside All).
        MultiModelSettings = 1 << 11
	}
}
