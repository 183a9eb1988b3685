namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A group of fasteners (nails, screws, bolts) that holds a member.
	/// </summary>
	public interface IMemberFastening
	{
		IMember Member { get; }
	}
}
