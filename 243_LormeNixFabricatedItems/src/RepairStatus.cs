namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The design state of a repair or of one of its connections; a new one is not marked.
	/// </summary>
	public enum RepairStatus
	{
		NotMarked
	}
}
