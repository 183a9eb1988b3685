/*
 * Names the business object a category applies to; the values run 0 to 33 by position, so
 * inserting one midway renumbers every later one.
 */
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Refers to the business object that the category applies to.
	/// </summary>
	public enum CategoryType
	{
		Project,
		ProjectDeliveryGroup,
		Structure,
		StructureDeliveryGroup,
		Invoice,
		OrderTransaction,
		ProjectProductionGroup,
		StructureProductionGroup,
		BandingPack,
		InvoiceGroup,
		ProductionPack,
		FinalInvoiceGroup,
		/// <summary>
		/// BandingPackReference is 12; the reference and number values start here.
		/// </summary>
		BandingPackReference,
		BandingReference,
		CustomerJobNumber,
		CustomerQuoteNumber,
		CutSheetReleaseNumber,
		/// <summary>
		/// DeliveryGroup is 17, distinct from ProjectDeliveryGroup at 1 and StructureDeliveryGroup
		/// at 3.
		/// </summary>
		DeliveryGroup,
		DeliveryGroupReference,
		InvoiceGroupReference,
		InvoiceReference,
		JobNumber,
		PoNumber,
		ProductionGroup,
		ProductionGroupReference,
		ProjectDeliveryReference,
		ProjectNumber,
		ProjectProductionReference,
		ProjectTransaction,
		Quote,
		QuoteNumber,
		StructureDeliveryReference,
		StructureProductionReference,
		StructureReference
	}
}
