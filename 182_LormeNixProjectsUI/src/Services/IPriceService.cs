/*
 * Declares pricing and recosting over items and order transactions. Five methods take an
 * IPricingEngine from the caller. Four of them also take an optional facility id and optional
 * facility part code models. Cost recalculation comes in two RecalculateCost overloads: one driven
 * by an IProjectsController, and one driven by explicit transactions, entities and a shell id.
 * Dialog methods cover manual cost changes and sell price adjustment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.Projects.UI.Services
{
	public interface IPriceService
	{
		/// <summary>
		/// forceRateGroupRefresh defaults to true and every other flag to false. facilityId
		/// defaults to no value and facilityPartCodeModels to null. A call that passes only the
		/// first four arguments therefore prices with a rate group refresh and nothing else
		/// switched on.
		/// </summary>
		void CalculatePrice(IPricingEngine pricingEngine, IList<Item> items, OrderTransaction transaction, IEnumerable<IDynamicPropertyCalculator> calculators, bool isModelSync = false,
			bool forceRateGroupRefresh = true, Guid? facilityId = default(Guid?), IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null,
			bool skipReCaching = false, bool useFactoryPostSettings = false, bool validateBeforeCalculate = false);

		/// <summary>
		/// Returns a bool. As in CalculatePrice, forceRateGroupRefresh is the only flag that
		/// defaults to true. recalcStockLengths, isInStandardItemListMode and ignoreDeliveryCost
		/// default to false.
		/// </summary>
		bool CalculatePriceForIndividualOrCompositeItem(IPricingEngine pricingEngine, Item item, OrderTransaction transaction, bool recalcStockLengths = false, bool isInStandardItemListMode = false,
			bool ignoreDeliveryCost = false, bool forceRateGroupRefresh = true, Guid? facilityId = default(Guid?), IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

		void CalculatePriceForItemAndSumUpToParent(IPricingEngine pricingEngine, Item item, OrderTransaction transaction);

		/// <summary>
		/// The BackgroundWorker running the recost arrives as sender, together with the cloned
		/// transactions, the recost method and options, and the selected entities.
		/// </summary>
		void CalculatePriceOnRecost(IPricingEngine pricingEngine, IList<Item> itemsToRecost, RecostPriceSettingsArgs recostingArgs,
			RecostMethod recostingMethod, RecostOptions recostOptions, EntityCollection<BaseEntity> selectedEntitiesToRecost,
			IEnumerable<OrderTransaction> clonedOrderTransactions, BackgroundWorker sender, Guid? facilityId = default(Guid?), IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);
		bool CanRecalculateCost(IProjectsController controller);

		void CheckMarginPercentBelowThreshold(OrderTransaction orderTransaction, Guid shellId);

		/// <summary>
		/// CanRecalculateCost takes the same controller type. The audit manager and structure
		/// wrapper are passed on each call, because this interface holds no audit properties.
		/// </summary>
		void RecalculateCost(IProjectsController controller, LormeNix.Infrastructure.AuditTracking.AuditManager auditManager, StructureWrapper auditStructureWrapper);

		/// <summary>
		/// Names the transactions, the entities to recost and the shell id directly instead of
		/// taking a controller.
		/// </summary>
		void RecalculateCost(List<OrderTransaction> orderTransactions, List<BaseEntity> entitiesToRecost, Guid shellId,
			LormeNix.Infrastructure.AuditTracking.AuditManager auditManager, bool isProjectLevelRecost);
		
		/// <summary>
		/// The nullable bool gives three outcomes: true, false or null. The chosen entities come
		/// back through the out list.
		/// </summary>
		bool? ShowHandleCostChangesDialog(IList<Item> manualCostChangedItems, string messageToDisplay, out IList<BaseEntity> selectedManualChangeItems);
		bool ShowSellPriceAdjustmentDialog(IProjectsController controller);

		/// <summary>
		/// Accepts any IEnumerable of items and a RecostMethod along with the new material cost
		/// category.
		/// </summary>
		void UpdatePricingForChangingMaterialCostCategoryAtItems(IPricingEngine pricingEngine, IEnumerable<Item> items, OrderTransaction transaction, IMaterialCostCategoryModel materialCostCategory, RecostMethod recostMethod, Guid? facilityId = default(Guid?), IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null);

	}
}
