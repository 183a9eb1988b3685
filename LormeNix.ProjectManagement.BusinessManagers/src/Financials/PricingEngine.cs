using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Models;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// The pricing engine of one order transaction. The suite's own engine is missing and its
    /// callers do not say how prices are worked out, so this is the plainest working form they and
    /// <see cref="IPricingEngine"/>'s docs imply: an item's unit price is worked out from the costs
    /// its pricing holds (material plus labor, a markup percent on that cost, a markup per work
    /// unit, a discount percent off the gross price, then any price adjustment); every parent (a
    /// set, an option, a structure, the transaction) sums what its children hold; a price the user
    /// sets on a parent is spread over the items under it in proportion to their prices. No cost is
    /// looked up: the material cost initializer hands none, so items keep the costs they hold.
    /// </summary>
    public partial class PricingEngine : IPricingEngine
    {
        private readonly OrderTransaction _orderTransaction;
        private readonly IMaterialCostsApi _materialCostsApi = new MaterialCostsApi();

        public PricingEngine(OrderTransaction orderTransaction)
        {
            _orderTransaction = orderTransaction;
            ShouldSumPricingToOT = true;
        }

        #region IPricingEngine

        public bool ShouldSumPricingToOT { get; set; }

        /// <summary>
        /// A field can be edited unless there is none or the transaction's price is locked.
        /// </summary>
        public bool CanEditField(PricingFields field, IPriceableTransaction transaction = null)
        {
            if (field == PricingFields.None)
            {
                return false;
            }

            IPriceableTransaction priced = transaction ?? _orderTransaction;
            return priced == null || !priced.IsPriceLocked;
        }

        public void SumPricingToOT(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                return;
            }

            foreach (Structure structure in orderTransaction.Structures)
            {
                SumStructure(structure);
            }

            Pricing pricing = orderTransaction.Pricing;
            if (pricing != null)
            {
                SumInto(pricing, orderTransaction.Structures.Where(s => s.Pricing != null).Select(s => new PricedChild(s.Pricing, 1m)).ToList(), orderTransaction.IsPriceLocked, false);
                // The transaction's delivery is the sum of its structures' (each structure holds its own).
                if (orderTransaction.Structures.Any())
                {
                    pricing.DeliveryCost = orderTransaction.Structures.Where(s => s.Pricing != null).Sum(s => s.Pricing.DeliveryCost + s.Pricing.DeliveryCostNotDistributed);
                }
            }

            CalculateOTFields(orderTransaction);
        }

        /// <summary>
        /// The transaction's own margin from its summed pricing, and its invoicing's net due from
        /// its contract price with delivery.
        /// </summary>
        public void CalculateOTFields(OrderTransaction orderTransaction)
        {
            Pricing pricing = orderTransaction?.Pricing;
            if (pricing == null)
            {
                return;
            }

            UpdateMargin(pricing);
            orderTransaction.Invoicing?.UpdateNetDueAmount(CalculateContractPriceWithDelivery(pricing));
        }

        public bool IsInvokedBy(OrderTransaction orderTransaction)
        {
            return orderTransaction != null && _orderTransaction != null && orderTransaction.Id == _orderTransaction.Id;
        }

        /// <summary>
        /// The cost category of the scheme's rule for the material category; the scheme's own
        /// category where no rule names it.
        /// </summary>
        public IMaterialCostCategoryModel GetMaterialCostCategoryForMaterialCategory(Guid materialCostSchemeId, Guid materialCategoryId)
        {
            MaterialCostSchemeHandle scheme = _materialCostsApi.GetMaterialCostScheme(materialCostSchemeId);
            if (scheme == null)
            {
                return null;
            }

            Guid costCategoryId = scheme.MaterialCostMaterialCategoryRuleCollection?
                .Where(rule => !rule.IsObsolete && rule.MaterialCategoryId == materialCategoryId)
                .Select(rule => rule.MaterialCostCategoryId)
                .FirstOrDefault() ?? Guid.Empty;

            return _materialCostsApi.GetMaterialCostCategory(costCategoryId != Guid.Empty ? costCategoryId : scheme.MaterialCostCategoryId);
        }

        public MaterialCostSchemeHandle GetDefaultMaterialCostSchemeInFacility(IOrganization facility)
        {
            return _materialCostsApi.GetDefaultMaterialCostScheme(facility);
        }

        public Pricing CreatePricing(Guid ownerId, PricingOwnerType ownerType, long ownerDbId = 0L)
        {
            return new Pricing(ownerId, ownerType, ownerDbId, PricingVersion.V2);
        }

        /// <summary>
        /// The exported item's costs, markup, discount and selling price onto the imported item's
        /// pricing; its margin worked out again.
        /// </summary>
        public void SetImportedPricingFieldsForItem(Item item, ImportExportPricingDetails pricingDetails, OrderTransaction orderTransaction)
        {
            if (item == null || pricingDetails == null)
            {
                return;
            }

            Pricing pricing = GetOrCreatePricing(item);
            pricing.MaterialCost = pricingDetails.MaterialCost;
            pricing.LaborCost = pricingDetails.LaborCost;
            pricing.WorkUnitsToGetMarkup = pricingDetails.WorkUnitsToGetMarkup;
            pricing.MarkupPercent = pricingDetails.MarkupPercent;
            pricing.MarkupAmountPerWorkUnit = pricingDetails.MarkupAmountPerWorkUnit;
            pricing.DiscountPercent = pricingDetails.DiscountPercent;
            pricing.DeliveryCost = pricingDetails.DeliveryCost;
            pricing.LockedUnitSellingPrice = pricingDetails.LockedUnitSellingPrice;
            Reprice(pricing);
            SetUnitSellingPrice(pricing, pricingDetails.UnitSellingPrice);
        }

        /// <summary>
        /// Prices the items again as the recost method says: cost only keeps each item's selling
        /// price, cost and selling price prices it anew (markup reset to the transaction's default
        /// and manual adjustments dropped where the options say so); a manual recost or none
        /// changes nothing. The cloned transactions are summed again after.
        /// </summary>
        public void CalculatePriceOnRecost(MaterialCostInitializer materialCostInitializer, IList<Item> itemsToRecost, RecostPriceSettingsArgs recostingArgs, RecostMethod recostingMethod, RecostOptions recostOptions, EntityCollection<BaseEntity> selectedEntitiesToRecost, IEnumerable<OrderTransaction> clonedOrderTransactions, bool isModelSync, BackgroundWorker sender, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            if (itemsToRecost == null || recostingMethod == RecostMethod.Manual || recostingMethod == RecostMethod.None)
            {
                return;
            }

            var transactions = (clonedOrderTransactions ?? Enumerable.Empty<OrderTransaction>()).ToList();
            int done = 0;
            foreach (Item item in itemsToRecost)
            {
                if (sender != null && sender.CancellationPending)
                {
                    break;
                }

                Pricing pricing = GetOrCreatePricing(item);
                decimal sellingPrice = pricing.UnitSellingPrice;
                if (recostingMethod == RecostMethod.RecalculateCostAndSellingPrice)
                {
                    if ((recostOptions & RecostOptions.ResetMarginsAndMarkup) != 0)
                    {
                        OrderTransaction transaction = transactions.FirstOrDefault(ot => ot.Id == item.OrderTransactionId) ?? _orderTransaction;
                        if (transaction?.TransactionPricingSetting != null)
                        {
                            pricing.MarkupPercent = transaction.TransactionPricingSetting.DefaultMarkupPercent;
                        }
                    }

                    if ((recostOptions & (RecostOptions.ResetManuallyAdjustedLabor | RecostOptions.ResetManuallyAdjustedMaterials)) != 0)
                    {
                        pricing.UnitPriceAdjustment = 0m;
                    }

                    Reprice(pricing);
                }
                else
                {
                    Reprice(pricing);
                    SetUnitSellingPrice(pricing, sellingPrice);
                }

                done++;
                if (sender != null && sender.WorkerReportsProgress)
                {
                    sender.ReportProgress(done * 100 / itemsToRecost.Count);
                }
            }

            foreach (OrderTransaction transaction in transactions)
            {
                SumPricingToOT(transaction);
            }
        }

        /// <summary>
        /// Prices the item (an individual or a composite one) from the costs it holds; its delivery
        /// cost cleared where delivery is to be ignored. True when the item was priced.
        /// </summary>
        public bool CalculatePriceForIndividualOrCompositeItem(MaterialCostInitializer materialCostInitializer, Item item, OrderTransaction transaction, bool recalcStockLengths = false, bool isInStandardItemListMode = false, bool ignoreDeliveryCost = false, bool forceRateGroupRefresh = true, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            if (item == null)
            {
                return false;
            }

            Pricing pricing = GetOrCreatePricing(item);
            if (ignoreDeliveryCost)
            {
                pricing.DeliveryCost = 0m;
                pricing.DeliveryCostNotDistributed = 0m;
            }

            Reprice(pricing);
            return true;
        }

        public void CalculatePrice(MaterialCostInitializer materialCostInitializer, IList<Item> items, OrderTransaction transaction, IEnumerable<IDynamicPropertyCalculator> calculators, bool isModelSync = false, bool forceRateGroupRefresh = true, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            if (items != null)
            {
                foreach (Item item in items)
                {
                    CalculatePriceForIndividualOrCompositeItem(materialCostInitializer, item, transaction, false, false, false, forceRateGroupRefresh, facilityId, facilityPartCodeModels);
                }
            }

            SumIfWanted(transaction);
        }

        public void SetPrice(PricingFields field, OrderTransaction orderTransaction, IPriceableEntity priceableEntity, decimal value)
        {
            ApplyPrice(field, orderTransaction, priceableEntity, value);
            SumIfWanted(orderTransaction);
        }

        public void SetPriceForQuantityChange(Item item, OrderTransaction orderTransaction)
        {
            SetPriceForItemOnlyQuantityChange(item, orderTransaction);
            SumIfWanted(orderTransaction);
        }

        public void SetPriceForItemOnlyQuantityChange(Item item, OrderTransaction orderTransaction)
        {
            if (item != null)
            {
                Reprice(GetOrCreatePricing(item));
            }
        }

        public void SetPriceForMaterialOnly(OrderTransaction orderTransaction, Item item, PricingFields field, decimal value)
        {
            SetPriceForItemOnly(item, orderTransaction, field, value);
        }

        /// <summary>
        /// The contract price of the quantity plus its delivery, rounded to cents.
        /// </summary>
        public decimal CalculateContractPriceWithDelivery(Pricing pricing, decimal quantity = 1)
        {
            if (pricing == null)
            {
                return 0m;
            }

            return RoundCurrency(pricing.GetContractPrice(quantity) + pricing.DeliveryCost * quantity + pricing.DeliveryCostNotDistributed);
        }

        public void CopyPricingFields(OrderTransaction orderTransaction, Structure targetStructure, Structure sourceStructure)
        {
            if (targetStructure?.Pricing == null || sourceStructure?.Pricing == null)
            {
                return;
            }

            CopyFields(sourceStructure.Pricing, targetStructure.Pricing);
        }

        public void SetPriceForItemOnly(Item item, OrderTransaction orderTransaction, PricingFields field, decimal value)
        {
            if (item != null)
            {
                ApplyToGroup(new List<Item> { item }, field, value, null);
            }
        }

        /// <summary>
        /// A structure's, an invoice group's (or, by its container's id, the transaction's) or the
        /// transaction's pricing, found by its database id in the engine's transaction.
        /// </summary>
        public Pricing GetPricingToCalculateAvailableAmount(long ownerDbId, PricingOwnerType ownerType)
        {
            if (_orderTransaction == null)
            {
                return null;
            }

            switch (ownerType)
            {
                case PricingOwnerType.Structure:
                    return _orderTransaction.Structures.FirstOrDefault(s => s.DatabaseId == ownerDbId)?.Pricing;
                case PricingOwnerType.InvoiceGroup:
                    // An invoice group's callers give its container's id (the transaction's): its
                    // amounts are available against the transaction's pricing.
                    return _orderTransaction.InvoiceGroups.FirstOrDefault(g => g.DatabaseId == ownerDbId)?.Pricing
                        ?? (_orderTransaction.DatabaseId == ownerDbId ? _orderTransaction.Pricing : null);
                case PricingOwnerType.OrderTransaction:
                    return _orderTransaction.Pricing;
                default:
                    return null;
            }
        }

        public IEnumerable<Guid> GetMaterialCostCategoryIdsInScheme(Guid materialCostSchemeId)
        {
            MaterialCostSchemeHandle scheme = _materialCostsApi.GetMaterialCostScheme(materialCostSchemeId);
            if (scheme == null)
            {
                return Enumerable.Empty<Guid>();
            }

            var ids = new List<Guid> { scheme.MaterialCostCategoryId };
            ids.AddRange(scheme.MaterialCostComponentRuleCollection?.Select(rule => rule.MaterialCostCategoryId) ?? Enumerable.Empty<Guid>());
            ids.AddRange(scheme.MaterialCostMaterialCategoryRuleCollection?.Where(rule => !rule.IsObsolete).Select(rule => rule.MaterialCostCategoryId) ?? Enumerable.Empty<Guid>());
            return ids.Where(id => id != Guid.Empty).Distinct().ToList();
        }

        /// <summary>
        /// The item's own cost category where the scheme holds it; else the scheme's.
        /// </summary>
        public IMaterialCostCategoryModel GetMaterialCostCategoryForItem(Guid materialCostSchemeId, Item item)
        {
            Guid? itemCategoryId = item?.MaterialCostCategoryId;
            if (itemCategoryId.HasValue && GetMaterialCostCategoryIdsInScheme(materialCostSchemeId).Contains(itemCategoryId.Value))
            {
                return _materialCostsApi.GetMaterialCostCategory(itemCategoryId.Value);
            }

            MaterialCostSchemeHandle scheme = _materialCostsApi.GetMaterialCostScheme(materialCostSchemeId);
            return scheme == null ? null : _materialCostsApi.GetMaterialCostCategory(scheme.MaterialCostCategoryId);
        }

        public void UpdatePricingForChangingMaterialCostCategoryAtItems(MaterialCostInitializer materialCostInitializer, IEnumerable<Item> items, OrderTransaction transaction, IMaterialCostCategoryModel materialCostCategory, RecostMethod recostMethod, Guid? facilityId = null, IEnumerable<FacilityPartCodeModel> facilityPartCodeModels = null)
        {
            if (items == null)
            {
                return;
            }

            foreach (Item item in items)
            {
                item.MaterialCostCategoryId = materialCostCategory?.Id;
                Pricing pricing = GetOrCreatePricing(item);
                decimal sellingPrice = pricing.UnitSellingPrice;
                Reprice(pricing);
                if (recostMethod == RecostMethod.RecalculateCostOnly)
                {
                    SetUnitSellingPrice(pricing, sellingPrice);
                }
            }

            SumIfWanted(transaction);
        }

        public void CalculatePriceForServices(TransactionService transactionService, OrderTransaction orderTransaction)
        {
            if (transactionService == null)
            {
                return;
            }

            Reprice(GetOrCreatePricing(transactionService));
            SumIfWanted(orderTransaction);
        }

        /// <summary>
        /// The service's labor cost is the unit cost the transaction's manufacturing facility gives
        /// the service.
        /// </summary>
        public void CalculateCostForService(OrderTransaction orderTransaction, TransactionService transactionService, Service service)
        {
            if (orderTransaction == null || transactionService == null || service == null)
            {
                return;
            }

            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(orderTransaction.ManufacturingFacilityId);
            FacilityService facilityService = facility?.FacilityServiceCollection.FirstOrDefault(x => x.ServicesId == service.Id);
            if (facilityService == null)
            {
                return;
            }

            Pricing pricing = GetOrCreatePricing(transactionService);
            pricing.LaborCost = facilityService.UnitCost.GetValueOrDefault();
            Reprice(pricing);
        }

        /// <summary>
        /// Prices the item again from its cost breakdown (the scheme's lines are the ones the item
        /// holds) and gives that breakdown back.
        /// </summary>
        public IEnumerable<ItemCostBreakdown> UpdatePricingForChangingLaborCostSchemeAtItem(Item item, OrderTransaction orderTransaction, LaborCostScheme laborCostScheme)
        {
            if (item == null)
            {
                return Enumerable.Empty<ItemCostBreakdown>();
            }

            ApplyCostBreakdown(item);
            SumIfWanted(orderTransaction);
            return GetCostBreakdowns(item)?.ToList() ?? new List<ItemCostBreakdown>();
        }

        public void CalculatePricingWithUserRemovedItemCostBreakdown(Item item, OrderTransaction orderTransaction, ItemCostBreakdown itemCostBreakdown)
        {
            if (item == null)
            {
                return;
            }

            GetCostBreakdowns(item)?.Remove(itemCostBreakdown);
            ApplyCostBreakdown(item);
            SumIfWanted(orderTransaction);
        }

        public void CalculatePricingWithUserEditedItemCostBreakdown(Item item, OrderTransaction orderTransaction, ItemCostBreakdown itemCostBreakdown, decimal unitCost, decimal workUnits)
        {
            if (item == null || itemCostBreakdown == null)
            {
                return;
            }

            itemCostBreakdown.UnitCost = unitCost;
            itemCostBreakdown.WorkUnits = workUnits;
            ApplyCostBreakdown(item);
            SumIfWanted(orderTransaction);
        }

        /// <summary>
        /// The labor lines of the item's cost breakdown and its child items' (each child's taken
        /// its quantity times), as <see cref="ApplyCostBreakdown"/> reads them.
        /// </summary>
        public ComponentItemLaborCost GetLaborCostForComponentItem(ComponentItem componentItem, ICostCalculationDataProvider calculationDataProvider)
        {
            return new ComponentItemLaborCost(componentItem == null ? 0m : LaborCostOf(componentItem));
        }

        private static decimal LaborCostOf(ComponentItem componentItem)
        {
            decimal cost = (GetCostBreakdowns(componentItem) ?? new List<ItemCostBreakdown>()).Where(l => !l.IsMaterialAdderCost).Sum(l => l.UnitCost);
            if (componentItem.ComponentItemsCollection != null)
            {
                cost += componentItem.ComponentItemsCollection.Sum(c => LaborCostOf(c) * (decimal)c.TotalQuantity);
            }

            return cost;
        }

        public void UpdatePricingForChangingAssemblyWorkStationAtItems(IEnumerable<Item> items, OrderTransaction orderTransaction, Guid? assemblyWorkStationId)
        {
            if (items == null)
            {
                return;
            }

            foreach (Item item in items)
            {
                item.AssemblyWorkStationId = assemblyWorkStationId;
                Reprice(GetOrCreatePricing(item));
            }

            SumIfWanted(orderTransaction);
        }

        /// <summary>
        /// The item's whole delivery cost (unit delivery by its quantity, plus what was not spread)
        /// shared over the quantity given.
        /// </summary>
        public decimal CalculateItemDeliveryCost(Item item, OrderTransaction orderTransaction, int quantity)
        {
            Pricing pricing = item?.Pricing;
            if (pricing == null || quantity == 0)
            {
                return 0m;
            }

            decimal total = pricing.DeliveryCost * (decimal)item.TotalQuantity + pricing.DeliveryCostNotDistributed;
            return RoundCurrency(total / quantity);
        }

        public void RoundPricingValue(ref decimal value, decimal roundingAmount)
        {
            if (roundingAmount > 0m)
            {
                value = Math.Round(value / roundingAmount, 0, MidpointRounding.AwayFromZero) * roundingAmount;
            }
        }

        /// <summary>
        /// The invoice group's pricing is the sum of its members' (items by the group's quantity,
        /// structures and sets whole); its contract price with delivery is given back.
        /// </summary>
        public decimal CalculateInvoiceGroupPriceAndTotals(OrderTransaction orderTransaction, InvoiceGroup invoiceGroup)
        {
            if (orderTransaction == null || invoiceGroup == null)
            {
                return 0m;
            }

            var children = new List<PricedChild>();
            foreach (IPriceableGroupMember member in invoiceGroup.GroupItems.OfType<IPriceableGroupMember>())
            {
                IPriceableEntity entity = FindEntity(orderTransaction, member.EntityId);
                if (entity?.Pricing == null)
                {
                    continue;
                }

                decimal quantity = member is IPriceableGroupItem groupItem ? groupItem.Quantity : 1m;
                children.Add(new PricedChild(entity.Pricing, quantity));
            }

            Pricing pricing = invoiceGroup.Pricing;
            if (pricing == null)
            {
                pricing = CreatePricing(invoiceGroup.Id, PricingOwnerType.InvoiceGroup, invoiceGroup.DatabaseId ?? 0L);
                invoiceGroup.GetPricings().Add(pricing);
            }

            SumInto(pricing, children, false, true);
            return CalculateContractPriceWithDelivery(pricing);
        }

        /// <summary>
        /// The first of the facility's material cost schemes that prices with the category; with
        /// validation disabled the obsolete schemes count too.
        /// </summary>
        public MaterialCostSchemeHandle GetMaterialCostSchemeFromMaterialCostCategoryId(IOrganization facility, Guid materialCostCategoryId, bool disableValidation)
        {
            IEnumerable<MaterialCostSchemeHandle> schemes = _materialCostsApi.GetMaterialCostSchemes(facility, false) ?? Enumerable.Empty<MaterialCostSchemeHandle>();
            return schemes
                .Where(scheme => disableValidation || !scheme.IsObsolete)
                .FirstOrDefault(scheme => GetMaterialCostCategoryIdsInScheme(scheme.Id).Contains(materialCostCategoryId));
        }

        /// <summary>
        /// The transaction summed again after entities were taken out of it (they are no longer in
        /// its structures). A transaction whose price is locked keeps its price; the history records
        /// describe the deletion for the caller's audit.
        /// </summary>
        public ResultInfo UpdateAndRecalculatePriceForDeletedEntities(OrderTransaction orderTransaction, IEnumerable<IPriceableEntity> deletedEntities, IEnumerable<HistoryRecord> historyRecords)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            SumPricingToOT(orderTransaction);
            return ResultInfo.ValidResult;
        }

        /// <summary>
        /// A service's labor cost and unit selling price from the facility's (its unit cost and
        /// unit price).
        /// </summary>
        public void SetServicePricing(OrderTransaction orderTransaction, TransactionService transactionService, decimal unitCost, decimal unitPrice)
        {
            if (transactionService == null)
            {
                return;
            }

            Pricing pricing = GetOrCreatePricing(transactionService);
            pricing.LaborCost = unitCost;
            Reprice(pricing);
            SetUnitSellingPrice(pricing, unitPrice);
        }

        /// <summary>
        /// One pricing model for each priced entity the pricing details table shows of the selected
        /// entity: the transaction's structures; a structure (its pricing and its delivery); at a
        /// parent level a set's items, else the item itself.
        /// </summary>
        public IDictionary<IPriceableEntity, IEnumerable<PricingModel>> CreatePricingModels(OrderTransaction orderTransaction, IPriceableEntity selectedEntity, bool isParentLevel)
        {
            var models = new Dictionary<IPriceableEntity, IEnumerable<PricingModel>>();
            if (selectedEntity == null)
            {
                return models;
            }

            IEnumerable<IPriceableEntity> entities;
            if (selectedEntity is OrderTransaction transaction)
            {
                entities = transaction.Structures;
            }
            else if (selectedEntity is Structure || selectedEntity is Item)
            {
                entities = new[] { selectedEntity };
            }
            else if (selectedEntity is Set set && isParentLevel)
            {
                entities = set.Items;
            }
            else
            {
                entities = Enumerable.Empty<IPriceableEntity>();
            }

            foreach (IPriceableEntity entity in entities)
            {
                models[entity] = entity is Structure
                    ? new PricingModel[] { new PricingModel(), new PricingDeliveryModel() }
                    : new[] { new PricingModel() };
            }

            return models;
        }

        /// <summary>
        /// One pricing model for each option of the selected structure (or the selected option) and
        /// each item of those options; an item alone where an item is selected.
        /// </summary>
        public IDictionary<IPriceableEntity, IEnumerable<PricingModel>> CreateOptionPricingModels(OrderTransaction orderTransaction, IPriceableEntity selectedEntity, bool useNearestRounding)
        {
            var models = new Dictionary<IPriceableEntity, IEnumerable<PricingModel>>();
            IEnumerable<Option> options;
            if (selectedEntity is Structure structure)
            {
                options = structure.Options;
            }
            else if (selectedEntity is Option selectedOption)
            {
                options = new[] { selectedOption };
            }
            else
            {
                if (selectedEntity is Item item)
                {
                    models[item] = new[] { new PricingModel() };
                }

                return models;
            }

            foreach (Option option in options)
            {
                models[option] = new[] { new PricingModel() };
                foreach (Item item in option.Items ?? Enumerable.Empty<Item>())
                {
                    models[item] = new[] { new PricingModel() };
                }
            }

            return models;
        }

        /// <summary>
        /// The parent item's pricing becomes the sum of the children's (each child's contract price
        /// and costs whole), so one unit of the parent sells for what the children do.
        /// </summary>
        public void AddChildPricingToParent(OrderTransaction orderTransaction, Item parentItem, IEnumerable<IPriceableEntity> children)
        {
            if (parentItem == null || children == null)
            {
                return;
            }

            var pricedChildren = children
                .Where(child => child?.Pricing != null)
                .Select(child => new PricedChild(child.Pricing, child is IQuantifiable quantifiable ? (decimal)quantifiable.TotalQuantity : 1m))
                .ToList();
            Pricing pricing = GetOrCreatePricing(parentItem);
            decimal quantity = parentItem.TotalQuantity > 0 ? (decimal)parentItem.TotalQuantity : 1m;
            SumInto(pricing, pricedChildren, false, true);
            if (quantity != 1m)
            {
                ScaleToUnit(pricing, quantity);
            }
        }

        /// <summary>
        /// Sets a field over several entities at once (a pricing table's selected rows): a price is
        /// spread over their items in proportion to their prices, a percent applies to each. The
        /// value is first rounded to the nearest rounding amount. No entities stands for the whole
        /// transaction.
        /// </summary>
        public void SetPrice(PricingFields field, OrderTransaction orderTransaction, IEnumerable<IPriceableEntity> priceableEntities, decimal value, decimal? nearestRoundingAmount)
        {
            RoundPricingValue(ref value, nearestRoundingAmount.GetValueOrDefault());
            var entities = priceableEntities?.Where(e => e != null).ToList();
            if (entities == null || entities.Count == 0)
            {
                SetPrice(field, orderTransaction, orderTransaction, value);
                return;
            }

            if (entities.Count == 1)
            {
                SetPrice(field, orderTransaction, entities[0], value);
                return;
            }

            var items = entities.SelectMany(ItemsUnder).GroupBy(i => i.Id).Select(g => g.First()).ToList();
            ApplyToGroup(items, field, value, null);
            SumIfWanted(orderTransaction);
        }

        #endregion

        #region Working out

        /// <summary>
        /// Every pricing record of the transaction: its own, its structures', sets', options' and
        /// items'.
        /// </summary>
        internal static IEnumerable<Pricing> GetAllPricings(OrderTransaction orderTransaction)
        {
            var pricings = new List<Pricing> { orderTransaction.Pricing };
            foreach (Structure structure in orderTransaction.Structures)
            {
                pricings.Add(structure.Pricing);
                pricings.AddRange(structure.Sets.Select(s => s.Pricing));
                pricings.AddRange(structure.Options.Select(o => o.Pricing));
                pricings.AddRange(ItemsOf(structure).Select(i => i.Pricing));
            }

            return pricings.Where(p => p != null).Distinct().ToList();
        }

        private void SumIfWanted(OrderTransaction orderTransaction)
        {
            if (ShouldSumPricingToOT)
            {
                SumPricingToOT(orderTransaction ?? _orderTransaction);
            }
        }

        private static IEnumerable<Item> ItemsOf(Structure structure)
        {
            return structure.Items.Concat(structure.Sets.SelectMany(s => s.Items))
                .Where(i => i != null)
                .GroupBy(i => i.Id)
                .Select(g => g.First());
        }

        private static IEnumerable<Item> ItemsUnder(IPriceableEntity entity)
        {
            switch (entity)
            {
                case Item item:
                    return new[] { item };
                case Set set:
                    return set.Items.Where(i => i != null);
                case Option option:
                    return (option.Items ?? Enumerable.Empty<Item>()).Where(i => i != null);
                case Structure structure:
                    return ItemsOf(structure);
                case OrderTransaction transaction:
                    return transaction.Structures.SelectMany(ItemsOf);
                default:
                    return Enumerable.Empty<Item>();
            }
        }

        private static IPriceableEntity FindEntity(OrderTransaction orderTransaction, Guid id)
        {
            foreach (Structure structure in orderTransaction.Structures)
            {
                if (structure.Id == id)
                {
                    return structure;
                }

                IPriceableEntity found = (IPriceableEntity)structure.Sets.FirstOrDefault(s => s.Id == id)
                    ?? ItemsOf(structure).FirstOrDefault(i => i.Id == id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private Pricing GetOrCreatePricing(Item item)
        {
            Pricing pricing = item.Pricing;
            if (pricing == null)
            {
                pricing = CreatePricing(item.Id, item is TransactionService ? PricingOwnerType.TransactionService : PricingOwnerType.Item, item.DatabaseId ?? 0L);
                item.GetPricings().Add(pricing);
            }

            return pricing;
        }

        private static void SumStructure(Structure structure)
        {
            foreach (Set set in structure.Sets)
            {
                if (set.Pricing != null)
                {
                    SumInto(set.Pricing, set.Items.Where(i => i?.Pricing != null).Select(ChildOf).ToList(), false, true);
                }
            }

            foreach (Option option in structure.Options)
            {
                if (option.Pricing != null && option.Items != null)
                {
                    SumInto(option.Pricing, option.Items.Where(i => i?.Pricing != null).Select(ChildOf).ToList(), false, true);
                }
            }

            if (structure.Pricing != null)
            {
                SumInto(structure.Pricing, ItemsOf(structure).Where(i => i.Pricing != null).Select(ChildOf).ToList(), structure.IsPriceLocked, false);
            }
        }

        private static PricedChild ChildOf(Item item)
        {
            return new PricedChild(item.Pricing, (decimal)item.TotalQuantity);
        }

        /// <summary>
        /// A parent's pricing as the sum of its children's, each by its quantity (a parent is one
        /// unit). A parent with no children keeps what it holds; a locked parent keeps its selling
        /// price, the difference held as its price adjustment.
        /// </summary>
        private static void SumInto(Pricing parent, IList<PricedChild> children, bool keepSellingPrice, bool sumDelivery)
        {
            if (children.Count == 0)
            {
                return;
            }

            decimal lockedPrice = parent.UnitSellingPrice;
            parent.MaterialCost = children.Sum(c => c.Pricing.MaterialCost * c.Quantity);
            parent.LaborCost = children.Sum(c => c.Pricing.LaborCost * c.Quantity);
            parent.PlateCost = children.Sum(c => c.Pricing.PlateCost * c.Quantity);
            parent.LumberCost = children.Sum(c => c.Pricing.LumberCost * c.Quantity);
            parent.WorkUnit = children.Sum(c => c.Pricing.WorkUnit * c.Quantity);
            parent.Markup = children.Sum(c => c.Pricing.Markup * c.Quantity + c.Pricing.MarkupAmountNotDistributed);
            parent.MarkupAmountBasedOnWorkUnits = children.Sum(c => c.Pricing.MarkupAmountBasedOnWorkUnits * c.Quantity);
            parent.UnitGrossPrice = children.Sum(c => c.Pricing.UnitGrossPrice * c.Quantity);
            parent.Discount = children.Sum(c => c.Pricing.Discount * c.Quantity + c.Pricing.DiscountAmountNotDistributed);
            decimal adjustment = children.Sum(c => c.Pricing is IEditablePricingRecord editable ? editable.UnitPriceAdjustment * c.Quantity + editable.UnitPriceAdjustmentNotDistributed : 0m);
            decimal sellingPrice = children.Sum(c => c.Pricing.GetContractPrice(c.Quantity));
            if (sumDelivery)
            {
                parent.DeliveryCost = children.Sum(c => c.Pricing.DeliveryCost * c.Quantity + c.Pricing.DeliveryCostNotDistributed);
            }

            decimal cost = parent.MaterialCost + parent.LaborCost;
            parent.CostAmountToBaseMarkupOn = cost;
            parent.CostAmountToBaseMarginOn = cost;
            parent.MarkupPercent = cost == 0m ? 0m : parent.Markup / cost * 100m;
            parent.DiscountPercent = parent.UnitGrossPrice == 0m ? 0m : parent.Discount / parent.UnitGrossPrice * 100m;
            if (keepSellingPrice)
            {
                if (parent.LockedUnitSellingPrice == 0m)
                {
                    parent.LockedUnitSellingPrice = lockedPrice;
                }

                parent.UnitPriceAdjustment = adjustment + parent.LockedUnitSellingPrice - sellingPrice;
                parent.UnitSellingPrice = parent.LockedUnitSellingPrice;
            }
            else
            {
                parent.LockedUnitSellingPrice = 0m;
                parent.UnitPriceAdjustment = adjustment;
                parent.UnitSellingPrice = sellingPrice;
            }

            UpdateMargin(parent);
        }

        /// <summary>
        /// A summed pricing of several units brought to one unit's.
        /// </summary>
        private static void ScaleToUnit(Pricing pricing, decimal quantity)
        {
            pricing.MaterialCost /= quantity;
            pricing.LaborCost /= quantity;
            pricing.PlateCost /= quantity;
            pricing.LumberCost /= quantity;
            pricing.WorkUnit /= quantity;
            pricing.Markup /= quantity;
            pricing.MarkupAmountBasedOnWorkUnits /= quantity;
            pricing.UnitGrossPrice /= quantity;
            pricing.Discount /= quantity;
            pricing.UnitPriceAdjustment /= quantity;
            pricing.UnitSellingPrice /= quantity;
            pricing.DeliveryCost /= quantity;
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            pricing.CostAmountToBaseMarkupOn = cost;
            pricing.CostAmountToBaseMarginOn = cost;
            UpdateMargin(pricing);
        }

        /// <summary>
        /// An item's unit price from the costs it holds: markup percent on the cost, markup per work
        /// unit, discount percent off the gross price, then its price adjustment.
        /// </summary>
        private static void Reprice(Pricing pricing)
        {
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            pricing.CostAmountToBaseMarkupOn = cost;
            pricing.CostAmountToBaseMarginOn = cost;
            pricing.Markup = cost * pricing.MarkupPercent / 100m;
            pricing.MarkupAmountBasedOnWorkUnits = pricing.MarkupAmountPerWorkUnit * pricing.WorkUnit;
            pricing.UnitGrossPrice = cost + pricing.Markup + pricing.MarkupAmountBasedOnWorkUnits;
            pricing.Discount = pricing.UnitGrossPrice * pricing.DiscountPercent / 100m;
            pricing.UnitSellingPrice = pricing.UnitGrossPrice - pricing.Discount + pricing.UnitPriceAdjustment;
            UpdateMargin(pricing);
        }

        /// <summary>
        /// The unit selling price set to the target, the difference from the worked out price held
        /// as the price adjustment.
        /// </summary>
        private static void SetUnitSellingPrice(Pricing pricing, decimal unitSellingPrice)
        {
            pricing.UnitPriceAdjustment = 0m;
            Reprice(pricing);
            pricing.UnitPriceAdjustment = unitSellingPrice - pricing.UnitSellingPrice;
            pricing.UnitSellingPrice = unitSellingPrice;
            UpdateMargin(pricing);
        }

        private static void UpdateMargin(Pricing pricing)
        {
            decimal cost = pricing.MaterialCost + pricing.LaborCost;
            pricing.Margin = pricing.UnitSellingPrice - cost;
            pricing.MarginPercent = pricing.UnitSellingPrice == 0m ? 0m : pricing.Margin / pricing.UnitSellingPrice * 100m;
        }

        private static decimal RoundCurrency(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        private static void CopyFields(Pricing source, Pricing target)
        {
            target.PlateCost = source.PlateCost;
            target.LumberCost = source.LumberCost;
            target.MaterialCost = source.MaterialCost;
            target.LaborCost = source.LaborCost;
            target.DeliveryCost = source.DeliveryCost;
            target.DeliveryCostNotDistributed = source.DeliveryCostNotDistributed;
            target.DiscountPercent = source.DiscountPercent;
            target.Discount = source.Discount;
            target.DiscountAmountNotDistributed = source.DiscountAmountNotDistributed;
            target.MarkupPercent = source.MarkupPercent;
            target.Markup = source.Markup;
            target.MarkupAmountNotDistributed = source.MarkupAmountNotDistributed;
            target.MarginPercent = source.MarginPercent;
            target.Margin = source.Margin;
            target.MarginAmountNotDistributed = source.MarginAmountNotDistributed;
            target.UnitGrossPrice = source.UnitGrossPrice;
            target.UnitSellingPrice = source.UnitSellingPrice;
            target.UnitSellingPriceNotDistributed = source.UnitSellingPriceNotDistributed;
            target.WorkUnit = source.WorkUnit;
            target.MarkupAmountPerWorkUnit = source.MarkupAmountPerWorkUnit;
            target.WorkUnitsToGetMarkup = source.WorkUnitsToGetMarkup;
            target.MarkupAmountBasedOnWorkUnits = source.MarkupAmountBasedOnWorkUnits;
            target.CostAmountToBaseMarkupOn = source.CostAmountToBaseMarkupOn;
            target.CostAmountToBaseMarginOn = source.CostAmountToBaseMarginOn;
            target.UnitPriceAdjustment = source.UnitPriceAdjustment;
            target.UnitPriceAdjustmentNotDistributed = source.UnitPriceAdjustmentNotDistributed;
            target.LockedUnitSellingPrice = source.LockedUnitSellingPrice;
            target.LockedUnitSellingPriceNotDistributed = source.LockedUnitSellingPriceNotDistributed;
            target.LockedUnitPriceAdjustment = source.LockedUnitPriceAdjustment;
            target.LockedUnitPriceAdjustmentNotDistributed = source.LockedUnitPriceAdjustmentNotDistributed;
        }

        private static IList<ItemCostBreakdown> GetCostBreakdowns(Item item)
        {
            switch (item)
            {
                case ComponentItem componentItem:
                    return componentItem.ItemCostBreakDownCollection;
                case CompositeItem compositeItem:
                    return compositeItem.ItemCostBreakDownCollection;
                case IndividualItem individualItem:
                    return individualItem.ItemCostBreakDownCollection;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The item's labor cost and work units from its cost breakdown: the lines that are not
        /// material adders are its labor, those that are add to its material cost.
        /// </summary>
        private void ApplyCostBreakdown(Item item)
        {
            Pricing pricing = GetOrCreatePricing(item);
            IList<ItemCostBreakdown> lines = GetCostBreakdowns(item);
            if (lines != null)
            {
                decimal oldAdders = pricing.MaterialCost - pricing.PlateCost - pricing.LumberCost;
                decimal adders = lines.Where(l => l.IsMaterialAdderCost).Sum(l => l.UnitCost);
                pricing.LaborCost = lines.Where(l => !l.IsMaterialAdderCost).Sum(l => l.UnitCost);
                pricing.WorkUnit = lines.Where(l => !l.IsMaterialAdderCost).Sum(l => l.WorkUnits);
                if (oldAdders >= 0m && lines.Any(l => l.IsMaterialAdderCost))
                {
                    pricing.MaterialCost = pricing.PlateCost + pricing.LumberCost + adders;
                }
            }

            Reprice(pricing);
        }

        private void ApplyPrice(PricingFields field, OrderTransaction orderTransaction, IPriceableEntity entity, decimal value)
        {
            if (entity is Item item)
            {
                ApplyToGroup(new List<Item> { item }, field, value, null);
                return;
            }

            IPriceableEntity parent = entity ?? orderTransaction;
            var items = ItemsUnder(parent).ToList();
            if (items.Count == 0)
            {
                // A parent with nothing under it holds its own price.
                if (parent?.Pricing is Pricing own)
                {
                    ApplyField(own, field, value, 1m, parent as Structure, null);
                }

                return;
            }

            ApplyToGroup(items, field, value, parent as Structure);

            // A locked parent keeps the price now set: its lock takes its items' new sum.
            if (parent.Pricing is Pricing parentPricing)
            {
                bool isLocked = parent is IPriceableStructure structure ? structure.IsPriceLocked
                    : parent is IPriceableTransaction transaction && transaction.IsPriceLocked;
                parentPricing.LockedUnitSellingPrice = isLocked ? items.Sum(i => GetOrCreatePricing(i).GetContractPrice(Quantity(i))) : 0m;
            }
        }

        /// <summary>
        /// A field set over a group of items: prices (totals, units, margins) are spread in
        /// proportion to the items' contract prices (by quantity where all are nothing); percents,
        /// markups per work unit and quantities apply to each; costs are spread like prices.
        /// </summary>
        private void ApplyToGroup(IList<Item> items, PricingFields field, decimal value, Structure measures)
        {
            if (items.Count == 1)
            {
                Item only = items[0];
                ApplyField(GetOrCreatePricing(only), field, value, Quantity(only), measures, only);
                return;
            }

            switch (field)
            {
                case PricingFields.MarkupPercent:
                case PricingFields.DiscountPercent:
                case PricingFields.MarginPercent:
                case PricingFields.MarkupAmountPerWorkUnit:
                case PricingFields.Quantity:
                    foreach (Item item in items)
                    {
                        ApplyField(GetOrCreatePricing(item), field, value, Quantity(item), null, item);
                    }

                    return;
            }

            decimal? total = TargetTotal(field, value, items, measures);
            if (total.HasValue)
            {
                decimal current = items.Sum(i => GetOrCreatePricing(i).GetContractPrice(Quantity(i)));
                decimal quantities = items.Sum(Quantity);
                foreach (Item item in items)
                {
                    Pricing pricing = GetOrCreatePricing(item);
                    decimal quantity = Quantity(item);
                    if (quantity == 0m)
                    {
                        continue;
                    }

                    decimal share = current != 0m ? pricing.GetContractPrice(quantity) / current : (quantities == 0m ? 0m : quantity / quantities);
                    SetUnitSellingPrice(pricing, total.Value * share / quantity);
                }

                return;
            }

            if (field == PricingFields.LaborCost || field == PricingFields.FreightCost || field == PricingFields.Markup)
            {
                Func<Pricing, decimal> read = field == PricingFields.LaborCost ? (p => p.LaborCost)
                    : field == PricingFields.FreightCost ? (p => p.DeliveryCost) : (p => p.Markup);
                decimal current = items.Sum(i => read(GetOrCreatePricing(i)) * Quantity(i));
                decimal quantities = items.Sum(Quantity);
                foreach (Item item in items)
                {
                    Pricing pricing = GetOrCreatePricing(item);
                    decimal quantity = Quantity(item);
                    if (quantity == 0m)
                    {
                        continue;
                    }

                    decimal share = current != 0m ? read(pricing) * quantity / current : (quantities == 0m ? 0m : quantity / quantities);
                    ApplyField(pricing, field, value * share / quantity, 1m, null, item);
                }

                return;
            }

            // No rule for the field: the items are priced again as they are.
            foreach (Item item in items)
            {
                Reprice(GetOrCreatePricing(item));
            }
        }

        /// <summary>
        /// The whole price a price field sets over the items (null for a field that is no price).
        /// </summary>
        private static decimal? TargetTotal(PricingFields field, decimal value, IList<Item> items, Structure measures)
        {
            switch (field)
            {
                case PricingFields.All:
                case PricingFields.ContractPrice:
                case PricingFields.TotalContractPrice:
                case PricingFields.TotalPrice:
                case PricingFields.TotalQuotePrice:
                case PricingFields.SalesPriceTotal:
                case PricingFields.ConsumerExtendedPrice:
                case PricingFields.Price:
                case PricingFields.UnitPrice:
                case PricingFields.ProductPrice:
                case PricingFields.MarkupPricePerUnit:
                case PricingFields.ItemPricing:
                    return value;
                case PricingFields.Margin:
                    return items.Sum(i => (GetCost(i.Pricing)) * Quantity(i)) + value;
                case PricingFields.PriceWithDeliveryCharge:
                    return value - items.Sum(i => i.Pricing == null ? 0m : i.Pricing.DeliveryCost * Quantity(i) + i.Pricing.DeliveryCostNotDistributed);
                case PricingFields.ContractPricePerArea:
                case PricingFields.PricePerArea:
                case PricingFields.PricePerAreaMeasurement:
                case PricingFields.PricePerTotalSquare:
                    return measures == null ? null : value * (decimal)measures.EstimatedArea;
                case PricingFields.ContractPricePerLinealLength:
                case PricingFields.PricePerLinealLength:
                case PricingFields.PricePerLinealMeasurement:
                    return measures == null ? null : value * (decimal)measures.EstimatedLinealLength;
                case PricingFields.ContractPricePerNominalVolume:
                case PricingFields.PricePerNominalVolume:
                case PricingFields.PricePerNominalMeasurement:
                case PricingFields.PricePerTotalVolume:
                    return measures == null ? null : value * (decimal)measures.EstimatedNominalVolume;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A field set on one pricing record of the given quantity (an item's, or a parent's with
        /// nothing under it).
        /// </summary>
        private static void ApplyField(Pricing pricing, PricingFields field, decimal value, decimal quantity, Structure measures, Item item)
        {
            decimal cost = GetCost(pricing);
            switch (field)
            {
                case PricingFields.LaborCost:
                    pricing.LaborCost = value;
                    Reprice(pricing);
                    return;
                case PricingFields.FreightCost:
                    pricing.DeliveryCost = value;
                    return;
                case PricingFields.MarkupPercent:
                    pricing.MarkupPercent = value;
                    Reprice(pricing);
                    return;
                case PricingFields.Markup:
                    pricing.MarkupPercent = cost == 0m ? 0m : value / cost * 100m;
                    Reprice(pricing);
                    return;
                case PricingFields.MarkupAmountPerWorkUnit:
                    pricing.MarkupAmountPerWorkUnit = value;
                    Reprice(pricing);
                    return;
                case PricingFields.DiscountPercent:
                    pricing.DiscountPercent = value;
                    Reprice(pricing);
                    return;
                case PricingFields.MarginPercent:
                    if (value < 100m)
                    {
                        SetUnitSellingPrice(pricing, cost / (1m - value / 100m));
                    }

                    return;
                case PricingFields.Quantity:
                    if (item != null)
                    {
                        item.TotalQuantity = (float)value;
                    }

                    Reprice(pricing);
                    return;
            }

            var single = new List<Item>();
            decimal? total = null;
            switch (field)
            {
                case PricingFields.Margin:
                    SetUnitSellingPrice(pricing, cost + value);
                    return;
                case PricingFields.PriceWithDeliveryCharge:
                    total = value - (pricing.DeliveryCost * quantity + pricing.DeliveryCostNotDistributed);
                    break;
                case PricingFields.Price:
                case PricingFields.UnitPrice:
                case PricingFields.ProductPrice:
                case PricingFields.MarkupPricePerUnit:
                    SetUnitSellingPrice(pricing, value);
                    return;
                default:
                    total = TargetTotal(field, value, single, measures);
                    break;
            }

            if (total.HasValue && quantity != 0m)
            {
                SetUnitSellingPrice(pricing, total.Value / quantity);
            }
            else
            {
                Reprice(pricing);
            }
        }

        private static decimal GetCost(Pricing pricing)
        {
            return pricing == null ? 0m : pricing.MaterialCost + pricing.LaborCost;
        }

        private static decimal Quantity(Item item)
        {
            return (decimal)item.TotalQuantity;
        }

        /// <summary>
        /// A child's pricing with the quantity it counts in its parent.
        /// </summary>
        private sealed class PricedChild
        {
            public PricedChild(IPricingRecord pricing, decimal quantity)
            {
                Pricing = pricing;
                Quantity = quantity;
            }

            public IPricingRecord Pricing { get; }

            public decimal Quantity { get; }
        }

        #endregion
    }
}
