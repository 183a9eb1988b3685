using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
	/// <summary>
	/// The pricing of one order transaction, as the projects screens (part 182) call it: which
	/// fields a user may edit, the transaction's totals summed from its structures, and whether a
	/// transaction is the one the engine prices.
	/// </summary>
	public partial interface IPricingEngine
	{
		bool CanEditField(PricingFields field, IPriceableTransaction transaction = null);

		void SumPricingToOT(OrderTransaction orderTransaction);

		void CalculateOTFields(OrderTransaction orderTransaction);

		bool IsInvokedBy(OrderTransaction orderTransaction);

		/// <summary>
		/// The material cost category that a material category is costed under in a material cost scheme.
		/// </summary>
		IMaterialCostCategoryModel GetMaterialCostCategoryForMaterialCategory(Guid materialCostSchemeId, Guid materialCategoryId);

		MaterialCostSchemeHandle GetDefaultMaterialCostSchemeInFacility(IOrganization facility);

		/// <summary>
		/// A new pricing record for its owner (an item, or a set's pricing on the transaction).
		/// </summary>
		Pricing CreatePricing(Guid ownerId, PricingOwnerType ownerType, long ownerDbId = 0L);

		/// <summary>
		/// Sets an imported item's pricing fields from the pricing details of the exported item.
		/// </summary>
		void SetImportedPricingFieldsForItem(Item item, ImportExportPricingDetails pricingDetails, OrderTransaction orderTransaction);

		void CalculatePriceOnRecost(MaterialCostInitializer materialCostInitializer, IList<Item> itemsToRecost, RecostPriceSettingsArgs recostingArgs, RecostMethod recostingMethod, RecostOptions recostOptions, EntityCollection<BaseEntity> selectedEntitiesToRecost, IEnumerable<OrderTransaction> clonedOrderTransactions, bool isModelSync, BackgroundWorker sender, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

		bool CalculatePriceForIndividualOrCompositeItem(MaterialCostInitializer materialCostInitializer, Item item, OrderTransaction transaction, bool recalcStockLengths = false, bool isInStandardItemListMode = false, bool ignoreDeliveryCost = false, bool forceRateGroupRefresh = true, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

		void CalculatePrice(MaterialCostInitializer materialCostInitializer, IList<Item> items, OrderTransaction transaction, IEnumerable<IDynamicPropertyCalculator> calculators, bool isModelSync = false, bool forceRateGroupRefresh = true, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

		/// <summary>
		/// Sets one pricing field of an entity (the transaction itself, a structure, set, package or item)
		/// to the value the user entered, and prices the rest from it.
		/// </summary>
		void SetPrice(PricingFields field, OrderTransaction orderTransaction, IPriceableEntity priceableEntity, decimal value);

		/// <summary>
		/// Prices an item again after its quantity changed, with the entities above it.
		/// </summary>
		void SetPriceForQuantityChange(Item item, OrderTransaction orderTransaction);

		/// <summary>
		/// Prices an item again after its quantity changed, the item alone.
		/// </summary>
		void SetPriceForItemOnlyQuantityChange(Item item, OrderTransaction orderTransaction);

		/// <summary>
		/// Sets one pricing field of a material item being added, the item alone.
		/// </summary>
		void SetPriceForMaterialOnly(OrderTransaction orderTransaction, Item item, PricingFields field, decimal value);

		/// <summary>
		/// The contract price of the given quantity with the delivery cost.
		/// </summary>
		decimal CalculateContractPriceWithDelivery(Pricing pricing, decimal quantity = 1);

		/// <summary>
		/// Copies the pricing fields of a structure onto another (a tract's quote and release structures).
		/// </summary>
		void CopyPricingFields(OrderTransaction orderTransaction, Structure targetStructure, Structure sourceStructure);

		void SetPriceForItemOnly(Item item, OrderTransaction orderTransaction, PricingFields field, decimal value);

		/// <summary>
		/// Whether a price set sums the pricing up to the order transaction (turned off while many
		/// prices are set, the sum then made once).
		/// </summary>
		bool ShouldSumPricingToOT { get; set; }

		/// <summary>
		/// The pricing of the owner (a structure or an invoice group, by its database id) against which
		/// the amount still available to invoice is worked out.
		/// </summary>
		Pricing GetPricingToCalculateAvailableAmount(long ownerDbId, PricingOwnerType ownerType);

		/// <summary>
		/// The ids of the material cost categories of a material cost scheme.
		/// </summary>
		IEnumerable<Guid> GetMaterialCostCategoryIdsInScheme(Guid materialCostSchemeId);

		IMaterialCostCategoryModel GetMaterialCostCategoryForItem(Guid materialCostSchemeId, Item item);

		void UpdatePricingForChangingMaterialCostCategoryAtItems(MaterialCostInitializer materialCostInitializer, IEnumerable<Item> items, OrderTransaction transaction, IMaterialCostCategoryModel materialCostCategory, RecostMethod recostMethod, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

		/// <summary>
		/// Prices a service of the transaction (its hours and labor) again.
		/// </summary>
		void CalculatePriceForServices(TransactionService transactionService, OrderTransaction orderTransaction);

		/// <summary>
		/// The labor cost of a transaction's service from the facility's service it stands for.
		/// </summary>
		void CalculateCostForService(OrderTransaction orderTransaction, TransactionService transactionService, Service service);

		/// <summary>
		/// Prices an item again under another labor cost scheme; the item's cost breakdown that
		/// comes out.
		/// </summary>
		IEnumerable<ItemCostBreakdown> UpdatePricingForChangingLaborCostSchemeAtItem(Item item, OrderTransaction orderTransaction, LaborCostScheme laborCostScheme);

		/// <summary>
		/// Prices an item again without a cost line the user removed from its breakdown.
		/// </summary>
		void CalculatePricingWithUserRemovedItemCostBreakdown(Item item, OrderTransaction orderTransaction, ItemCostBreakdown itemCostBreakdown);

		/// <summary>
		/// Prices an item again with a cost line of its breakdown the user edited (its unit cost
		/// and work units).
		/// </summary>
		void CalculatePricingWithUserEditedItemCostBreakdown(Item item, OrderTransaction orderTransaction, ItemCostBreakdown itemCostBreakdown, decimal unitCost, decimal workUnits);

		/// <summary>
		/// Prices items again assembled at another work station (none for null).
		/// </summary>
		void UpdatePricingForChangingAssemblyWorkStationAtItems(IEnumerable<Item> items, OrderTransaction orderTransaction, Guid? assemblyWorkStationId);

		/// <summary>
		/// The delivery cost of an item, shared over the quantity given.
		/// </summary>
		decimal CalculateItemDeliveryCost(Item item, OrderTransaction orderTransaction, int quantity);

		/// <summary>
		/// Rounds a price to the nearest multiple of the rounding amount.
		/// </summary>
		void RoundPricingValue(ref decimal value, decimal roundingAmount);

		/// <summary>
		/// The price of an invoice group of the transaction, its totals worked out with it.
		/// </summary>
		decimal CalculateInvoiceGroupPriceAndTotals(OrderTransaction orderTransaction, InvoiceGroup invoiceGroup);

		/// <summary>
		/// The material cost scheme that holds a material cost category, among the facility's (or,
		/// with validation disabled, any scheme); null where none holds it.
		/// </summary>
		MaterialCostSchemeHandle GetMaterialCostSchemeFromMaterialCostCategoryId(IOrganization facility, Guid materialCostCategoryId, bool disableValidation);

		/// <summary>
		/// Prices the transaction again after entities were deleted from it; the result holds the
		/// errors that stop the deletion (the caller then puts the entity back).
		/// </summary>
		LormeNix.Foundation.Validation.ResultInfo UpdateAndRecalculatePriceForDeletedEntities(OrderTransaction orderTransaction, IEnumerable<IPriceableEntity> deletedEntities, IEnumerable<LormeNix.Infrastructure.BusinessEntities.AuditTracking.HistoryRecord> historyRecords);

		/// <summary>
		/// Prices a service of the transaction from the facility's unit cost and unit price of it.
		/// </summary>
		void SetServicePricing(OrderTransaction orderTransaction, TransactionService transactionService, decimal unitCost, decimal unitPrice);

		/// <summary>
		/// The pricing models of the entities the pricing details table shows for the selected
		/// entity; a structure's are its pricing, then its delivery.
		/// </summary>
		IDictionary<IPriceableEntity, IEnumerable<LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models.PricingModel>> CreatePricingModels(OrderTransaction orderTransaction, IPriceableEntity selectedEntity, bool isParentLevel);

		/// <summary>
		/// The pricing models of the options (and their items) the option pricing table shows for the
		/// selected entity.
		/// </summary>
		IDictionary<IPriceableEntity, IEnumerable<LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models.PricingModel>> CreateOptionPricingModels(OrderTransaction orderTransaction, IPriceableEntity selectedEntity, bool useNearestRounding);

		/// <summary>
		/// Gives a parent item the pricing of the children it stands for (their sum).
		/// </summary>
		void AddChildPricingToParent(OrderTransaction orderTransaction, Item parentItem, IEnumerable<IPriceableEntity> children);

		/// <summary>
		/// Sets one pricing field over several entities at once, the value rounded to the nearest
		/// rounding amount first (none for null).
		/// </summary>
		void SetPrice(PricingFields field, OrderTransaction orderTransaction, IEnumerable<IPriceableEntity> priceableEntities, decimal value, decimal? nearestRoundingAmount);

		/// <summary>
		/// The labor cost of a component item (with its child items) under the data provider's
		/// facility and labor cost scheme; the cost breakdowns are left on the item (the management
		/// costing API, part 153, reads them).
		/// </summary>
		ComponentItemLaborCost GetLaborCostForComponentItem(ComponentItem componentItem, ICostCalculationDataProvider calculationDataProvider);
	}
}
