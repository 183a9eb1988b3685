namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How the end distance of a repair connection's fasteners is measured.
	/// </summary>
	public enum RepairFastenerEndDistanceMeasurementOption
	{
		Projection
	}
}
