using Daldaren.Shared;

namespace LormeNix.Structure.Reporting.Panel.GlobalMaterialCosting
{
	/// <summary>
	/// Report scope: the current level or selection, or all levels either merged into one set or
	/// kept apart per level.
	/// </summary>
	public enum OutputType
	{
		CurrentLevelOrSelection = 0,
		AllLevelsConsolidated = 1,
		AllLevelsSeperated = 2
	}

	
	/// <summary>
	/// Flags to determine which Material type to include/exclude when gathering data and when display in the UI
	/// </summary>
	[System.Flags]
	public enum MaterialTypeInclusionFlag
	{
		DimensionLumber = 1,
		EWP = 2,
		UDM = 4,
		Steel = 8,
		// No material type included (the empty mask the costing builds a table's flags from).
		None = 0
	}

	/// <summary>
	/// Kinds of extra cost the user can add to the costing.
	/// </summary>
	public enum UserDefinedCostType
	{
		Tax,
		AdditionalCharge
	}
}
