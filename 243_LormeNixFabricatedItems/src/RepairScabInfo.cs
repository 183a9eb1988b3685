namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A truss's repair scab settings, as the add repair scab command retrieves them.
	/// </summary>
	public class RepairScabInfo
	{
	}
}
