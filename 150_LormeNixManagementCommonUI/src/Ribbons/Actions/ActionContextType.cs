/*
 * Enumerates the context kinds a ribbon action can target; None, the first value, is the default
 * zero.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions
{
	public enum ActionContextType
	{
		None,
		Project,
		OrderTransaction,
		SupplierGroup,
		InvoiceGroup,
		Structure,
		Set,
		StructureProductionGroup,
		StructureDeliveryGroup,
		BandingPack,
		Item,
		MultiQuote,
		TransactionMultiQuote
	}
}
