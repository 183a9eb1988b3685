using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Refers to the top level objects within Business Entities Model that have tracking points. 
	/// </summary>
	public enum TreeBusinessObjectType
	{
		/// <summary>
		/// Values differ from BusinessObjectType; e.g. Structure is 2 here but 1 there.
		/// </summary>
		Project,
		OrderTransaction,
		Structure,
		DeliveryGroup,
		BandingPack,
		ProductionGroup,
        InvoiceGroup,
		SupplierGroup,
		MultiFamilyPhase,
		MultiFamilyLevel,
		// The tree levels and panels the admin screens (part 135) name; appended.
		Component,
		DeliveryInformationUpdatePanel,
		Group,
		InvoiceInformationUpdatePanel,
		Job,
		Level,
		ManufacturedItem,
		OperationTechInformationUpdatePanel,
		ProductionInformationUpdatePanel,
		ProductionItem,
		ProjectInformationUpdatePanel,
		StructureInformationUpdatePanel,
		SupplierInformationUpdatePanel,
		Delivery,
		Invoice,
		PurchaseOrder,
		Quote,
		Transaction
	}
}
