namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The layers of sheathing a gusset repair has.
	/// </summary>
	public enum RepairLayerCount
	{
		Single,
		Dual
	}
}
