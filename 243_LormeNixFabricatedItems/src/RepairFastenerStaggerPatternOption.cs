namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// How the fastener rows of a repair connection are staggered.
	/// </summary>
	public enum RepairFastenerStaggerPatternOption
	{
		Auto
	}
}
