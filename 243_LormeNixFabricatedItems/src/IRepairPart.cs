namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A repair part (a gusset or a scab) of a damaged truss.
	/// </summary>
	public interface IRepairPart
	{
		int DamageGroupId { get; }

		bool IsStructural { get; }

		RepairApplicationFace ApplicationFace { get; }

		int AllowedPartNumber { get; }
	}
}
