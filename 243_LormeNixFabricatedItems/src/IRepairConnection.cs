namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A fastened connection region of a scab or gusset repair.
	/// </summary>
	public interface IRepairConnection
	{
	}
}
