namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A scab repair of a damaged member.
	/// </summary>
	public interface IRepairScab
	{
	}
}
