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

		/// <summary>
		/// The fastener the group is made of (the model extractor, part 185, names the factory
		/// fitted ply-to-ply fastenings by it).
		/// </summary>
		LormeNix.MaterialManagement.BusinessInterfaces.IFastener Fastener { get; }

		/// <summary>
		/// How many fasteners the group holds.
		/// </summary>
		int Quantity { get; }

		/// <summary>
		/// The material of the group's pieces (the nail used to apply it).
		/// </summary>
		LormeNix.MaterialManagement.BusinessInterfaces.IMaterial Material { get; }
	}
}
