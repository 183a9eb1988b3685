namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A gusset repair of a damaged member or joint.
	/// </summary>
	public interface IRepairGusset : IRepairPart
	{
	}
}
