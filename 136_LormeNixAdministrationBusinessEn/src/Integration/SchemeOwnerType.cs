namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// Defines the type of scheme owner.
	/// </summary>
	public enum SchemeOwnerType
	{
		/// <summary>
		/// A scheme created by admin, not owned by a particular OT or structure.
		/// </summary>
		SystemAdmin,
		/// <summary>
		/// Owned by an OT.
		/// </summary>
		OrderTransaction,
		/// <summary>
		/// Owned by a structure.
		/// </summary>
		Structure,
		/// <summary>
		/// No owning entity: the scheme DAC's name for an admin scheme (and for a parent type it
		/// does not map).
		/// </summary>
		Invalid = SystemAdmin,
		Quote
	}
}
