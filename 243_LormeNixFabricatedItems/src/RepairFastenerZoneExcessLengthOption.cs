namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// What a repair connection's fastener zone does with length that its fasteners do not fill.
	/// </summary>
	public enum RepairFastenerZoneExcessLengthOption
	{
		Fixed
	}
}
