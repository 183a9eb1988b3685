namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// Where a repair sits across its member; after the three that the truss files store (left -1,
	/// centre 0, right 1), not yet set.
	/// </summary>
	public enum RepairLateralJustification
	{
		UNDEFINED = 2
	}
}
