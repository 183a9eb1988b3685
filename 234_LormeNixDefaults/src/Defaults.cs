using LormeNix.DisplayProperties;
using LocComponentResources = LormeNix.TrussInterfaces.Resources.Strings;

namespace LormeNix.Defaults
{
	#region Enumerations

	/// <summary>
	/// The truss creation method - detail, shape, template or profile?
	/// </summary>
	[System.Serializable]	
	public enum TrussCreationMethod
	{
		Detail,
		Shape,
		Template,
		Profile
	}

	/// <summary>
	/// AnalyticalDesignMethodEndChoice enum
	/// </summary>
	public enum AnalyticalDesignMethodEndChoice
	{
		/// <summary>
		/// Display names come from localized resources, so new members need a matching resource
		/// string.
		/// </summary>
		[LocDisplayName(LocComponentResources.StrAnalyticalDesignMethodEndChoiceNone)]
		None = 0,
		[LocDisplayName(LocComponentResources.StrAnalyticalDesignMethodEndChoiceLeftEnd)]
		LeftEnd = 1,
		[LocDisplayName(LocComponentResources.StrAnalyticalDesignMethodEndChoiceRightEnd)]
		RightEnd = 2,
		/// <summary>
		/// Value 3 is LeftEnd and RightEnd together; keep these numbers for code that combines end
		/// choices.
		/// </summary>
		[LocDisplayName(LocComponentResources.StrAnalyticalDesignMethodEndChoiceBothEnds)]
		BothEnds = 3,
		// Read by the truss defaults (part 276) under these names.
		TypicalHangerSupport,
		// Part 168's truss details: a detail that no end choice applies to, and the exchange default.
		NotApplicable,
		Unity,
		// Read by the truss display properties (part 318) under these names.
		ASD,
	}
	#endregion

}
