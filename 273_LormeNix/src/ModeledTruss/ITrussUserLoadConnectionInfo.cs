namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// The values stored with a user load that describe how the load connects to the truss (for a
	/// hanger: the carried truss and where it meets the carrying truss).
	/// </summary>
	public interface ITrussUserLoadConnectionInfo
	{
		float EndLoc { get; }
		float HeelHeight { get; }
		System.Guid InventoryID { get; }
		bool IsFlat { get; }
		System.Guid MaterialID { get; }
		int NumPlies { get; }
		float StartLoc { get; }
		string TrussName { get; }
		float TrussSkew { get; }
		SkewEnum TrussSkewSetting { get; }
		float TrussSlope { get; }
		SlopeEnum TrussSlopeSetting { get; }
		SlopeUnitsEnum TrussSlopeUnits { get; }
		float TrussSpacing { get; }
		OddSpacingEnum TrussSpacingSetting { get; }
	}
}
