namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	/// <summary>
	/// Purchase Order Number Types 
	/// </summary>
	public enum PurchaseOrderNumberType : byte
	{
		/// <summary>
		/// Defines number as from OT
		/// </summary>
		OrderTransaction,
		/// <summary>
		/// Defines number as from Structure
		/// </summary>
		Structure,
		/// <summary>
		/// Defines number as a Manual Entry
		/// </summary>
		Manual,
		// The customer's number, as an order transaction sets it (part 179); appended.
		Customer,
		// The owner kind of an inquiry's numbers, as the purchase order number DAC (part 083) reads it; appended.
		Inquiry,
		Custom,
		Header
	}
}
