namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// A group of fasteners (nails, screws, bolts) that holds a member.
	/// </summary>
	public interface IMemberFastening
	{
		IMember Member { get; }

		/// <summary>
		/// The id of the fastener the group is made of (the model import, part 182, and the model
		/// extractor, part 185, match ply-to-ply fastenings to fastener pieces by it).
		/// </summary>
		System.Guid FastenerID { get; }
	}
}
