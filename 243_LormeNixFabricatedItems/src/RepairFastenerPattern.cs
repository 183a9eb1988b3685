namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The pattern of the fasteners of a repair connection.
	/// </summary>
	public enum RepairFastenerPattern
	{
		DynamicCoupland
	}
}
