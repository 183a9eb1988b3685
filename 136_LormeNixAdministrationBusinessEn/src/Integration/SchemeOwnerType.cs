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
		Quote,
		/// <summary>
		/// The Management load test's (part 075) name for the owner of the product scheme it gives a
		/// new transaction: the transaction, as 182's job creator marks the same scheme.
		/// </summary>
	}
}
