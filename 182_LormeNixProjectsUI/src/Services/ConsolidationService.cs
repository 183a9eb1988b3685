using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using Unity;
using Unity.Resolution;
using LormeNix.Materials.API;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.Foundation.Utilities.Collections;
using ItemBC = LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures.ItemBC;
using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using Resource = LormeNix.ProjectManagement.Resources.Resource;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Projects.UI.Dialogs.ReviewMaterials;
using LormeNix.EntityTypes;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Services
{
    public sealed class ConsolidationService : IConsolidationService
    {
        private OrderTransactionManagerBC _transactionMBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
        private StructureManagerBC _structureMBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        private SetManagerBC _setMBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();
        private SetBC _setBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Set).Name) as SetBC;
        private ProjectManagerBC _projectMBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();

        private static readonly ApplicationSelectionListItem _aggregateSetType;
        private static readonly ApplicationSelectionListItem _accumulatedSetType;

        private readonly IUnityContainer _container;
        private readonly IMaterialCostsApi _materialCostsApi;
        private IPriceService _priceService;
        private ItemCreatorUpdater _itemCreatorUpdater;

        static ConsolidationService()
        {
            var setTypes = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.SetType, false);
            // The set types are loaded once for the whole process. If no list item of a type
            // exists, the field stays null, and sets created with that type get a null SetType.
            _aggregateSetType = setTypes.FirstOrDefault(a => a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Aggregate);
            _accumulatedSetType = setTypes.FirstOrDefault(a => a.ApplicationSelectionListItemType == ApplicationSelectionListItemType.Accumulated);
        }
        public ConsolidationService(IUnityContainer container, IPriceService priceService, ItemCreatorUpdater itemCreatorUpdater, IMaterialCostsApi materialCostsApi)
        {
            _container = container;
            _priceService = priceService;
            _itemCreatorUpdater = itemCreatorUpdater;
            _materialCostsApi = materialCostsApi;
        }

        /// <summary>
        /// Refreshes existing consoidated items in sets after an item is removed or added
        /// </summary>
        /// <param name="orderTransaction">OrderTransaction to be processed.</param>
        /// <param name="structure">Structures to be modified with the items.</param>
        public void RefreshConsolidatedItemsSetsAfterModelSync(OrderTransaction orderTransaction, Structure structure)
        {

            if (orderTransaction == null || structure == null)
                return;

            //Grab all aggregate/accumulated sets
            IEnumerable<AggregateSet> aggregateSets = structure.GetSets().TraverseDepthFirst(x => x.SubSets).OfType<AggregateSet>().ToList();
            if (!aggregateSets.Any())
                return;

            List<Guid> parentsWithAggregateSet = new List<Guid>();

            foreach (var aggregateSet in aggregateSets)
            {
                //Don't want to process this aggregate set again
                if (parentsWithAggregateSet.Contains(aggregateSet.ParentId))
                    continue;

                //Set the parent
                BaseEntity parent = aggregateSet.ParentId == structure.Id ? (BaseEntity)structure : structure.GetSets().TraverseDepthFirst(set => set.SubSets).First(set => set.Id == aggregateSet.ParentId);

                //Grab the available items for aggregation.
                List<IndividualItem> itemsToConsolidate = new List<IndividualItem>();
                if (parent is Set parentAsSet)
                {
                    itemsToConsolidate = _setMBC.GetItems(parentAsSet).OfType<IndividualItem>().ToList();
                }
                else
                {
                    // GetItems is given the structure itself here, not the parent, because the
                    // parent in this branch is the structure.
                    itemsToConsolidate = _structureMBC.GetItems(structure).OfType<IndividualItem>().ToList();
                }

                //items to re-consolidate into existing aggregate sets
                var consolidationItems = itemsToConsolidate;

                Guid? accumulationSchemeId = null;
                bool hadAggregateSet = false;
                List<AccumulationGroupSetting> accumulationGroupSettings = new List<AccumulationGroupSetting>();
                // Slot 0 must always be the default setting, because CreateAccumulationSets reads
                // index 0 as the catch-all and starts its per-category loop at index 1. The
                // settings built from the existing sets are appended after it.
                accumulationGroupSettings.Add(new AccumulationGroupSetting());

                foreach (var set in aggregateSets.Where(aggrSet => aggrSet.ParentId == parent.Id))
                {
                    // When several accumulated sets share one parent, the scheme of the last one
                    // seen wins. If none of them is accumulated, the scheme stays null and only
                    // aggregation runs again; if all are, only accumulation runs again.
                    if (set.SetType == _accumulatedSetType)
                    {
                        accumulationSchemeId = set.AccumulationSchemesId;
                    }
                    else
                    {
                        hadAggregateSet = true;
                    }

                    AccumulationGroupSetting accumulationGroupSetting = new AccumulationGroupSetting();
                    Item repItem = set.GetItems().FirstOrDefault();
                    if (repItem != null)
                    {
                        if (repItem.ReportGroupId != null && repItem.ItemSettingsId != null)
                        {
                            accumulationGroupSetting.ReportGroupId = repItem.ReportGroupId.Value;
                            accumulationGroupSetting.ReportGroupItemSettingsId = repItem.ItemSettingsId.Value;
                        }
                    }

                    // Only items already tied to this set count here, so each rebuilt setting
                    // keeps the categories the old set covered. A null category is skipped because
                    // it cannot be matched again.
                    foreach (IGrouping<Guid?, Item> appCatGrouping in consolidationItems.Where(i => i.AggregateSetId == set.Id).GroupBy(i => i.ApplicationCategoryId))
                    {
                        if (appCatGrouping.Key != null)
                        {
                            accumulationGroupSetting.ApplicationCategoryIds.Add(appCatGrouping.First().ApplicationCategoryId.Value);
                        }
                    }
                    accumulationGroupSettings.Add(accumulationGroupSetting);

                    // The old set is removed before the items are consolidated again. This clears
                    // AggregateSetId on its items, and GetAvailableItemsForAggregation skips any
                    // item that still carries one.
                    RemoveSets(new[] { set.Id }, parent, orderTransaction);
                }

                // Aggregation runs first, only when the parent held an aggregate set, and sums only
                // the items left unassigned once the sets are removed. Accumulation then passes
                // excludeAccumulatedItems as true, so it never takes an item that aggregation just assigned.
                if (hadAggregateSet)
                    AggregateToEntity(parent, orderTransaction, false);

                if (accumulationSchemeId != null)
                    AccumulateToEntity(parent, orderTransaction, accumulationSchemeId.Value, accumulationGroupSettings, false, true);

                parentsWithAggregateSet.Add(parent.Id);
            }
        }

        /// <summary>
        /// Accumulates to <see cref="BaseEntity"/> entity
        /// </summary>
        /// <param name="entity">The <see cref="BaseEntity"/> object</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="accumulationSchemeId"></param>
        /// <param name="accumulationGroupSettings"></param>
        /// <param name="accumulateOnlyModelItems"></param>
        /// <param name="excludeAccumulatedItems"></param>
        public void AccumulateToEntity(BaseEntity entity, OrderTransaction transaction, Guid accumulationSchemeId, List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems)
        {
            var pricingEngine = PricingEngineFactory.Create(transaction);

            var accumulationResultsData = CreateAccumulationSets(entity, transaction, accumulationSchemeId, accumulationGroupSettings, accumulateOnlyModelItems, excludeAccumulatedItems, pricingEngine, out var items);

            if (accumulationResultsData.Any())
            {
                EntityCollection<Set> entityCollectionSets;

                if (entity is Structure structureEntity)
                {
                    entityCollectionSets = structureEntity.GetSets();
                }
                else
                {
                    // If the entity is neither a Structure nor a Set, this is null, and AddRange
                    // below throws. Such an entity also produces no items, so the call only gets
                    // this far when a result is still returned.
                    entityCollectionSets = (entity as Set)?.GetSets();
                }

                foreach (var setInfo in accumulationResultsData)
                {
                    // This links each source item to the set whose result listed its Id. Items
                    // that no result listed keep a null AggregateSetId and remain available for
                    // later consolidation.
                    foreach (var piece in items.Where(x => setInfo.AccumulationResult.AccumulatedItems.Contains(x.Id)))
                    {
                        piece.AggregateSetId = setInfo.Set.Id;
                    }
                }

                entityCollectionSets.AddRange(accumulationResultsData.Select(x => x.Set));
                // Pricing is totalled onto the transaction only after every new item has been
                // priced and added to its set, so the order total includes them.
                pricingEngine.SumPricingToOT(transaction);
                _transactionMBC.Update(transaction, false, true);
            }
        }

        /// <summary>
        /// Creates accumulation data for <see cref="BaseEntity"/> entity
        /// </summary>
        /// <param name="entity">The <see cref="BaseEntity"/> object</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="accumulationSchemeId"></param>
        /// <param name="accumulationGroupSettings"></param>
        /// <param name="accumulateOnlyModelItems"></param>
        /// <param name="excludeAccumulatedItems"></param>
        /// <param name="pricingEngine"></param>
        /// <param name="items"></param>
        public List<(AggregateSet Set, AccumulationResult AccumulationResult)> CreateAccumulationSets(BaseEntity entity, OrderTransaction transaction, Guid accumulationSchemeId, List<AccumulationGroupSetting> accumulationGroupSettings, bool accumulateOnlyModelItems, bool excludeAccumulatedItems, IPricingEngine pricingEngine, out List<IndividualItem> items)
        {
            AccumulationGroupSetting group;
            var accumulationResultSets = new List<(AggregateSet, AccumulationResult)>();
            items = new List<IndividualItem>();

            var set = entity as Set;
            var structure = entity as Structure;

            if (set != null || structure != null)
            {
                var entityItems = new List<IndividualItem>();

                if (set != null)
                {
                    entityItems = _setMBC.GetItems(entity).OfType<IndividualItem>().ToList();

                    // Group filtering needs the owning structure, because production and delivery
                    // groups are read from it. The owning structure must be present in the
                    // transaction, or First throws.
                    structure = transaction.Structures.First(x => x.Id == set.StructureId);
                }
                else
                {
                    entityItems = _structureMBC.GetItems(entity).OfType<IndividualItem>().ToList();
                }

                if (accumulateOnlyModelItems)
                {
                    entityItems = entityItems.Where(x => x.FramingModelReferences.Any() || x.IsBOMItem).ToList();
                }

                if (excludeAccumulatedItems)
                {
                    // An item that is already in an aggregate or accumulated set is left out, so
                    // it is not counted twice.
                    entityItems = entityItems.Where(x => !x.AggregateSetId.HasValue).ToList();
                }

                items.AddRange(FilterOutGroupItems(structure, transaction, entityItems, true));
            }

            List<Guid> filteredAppCatIds = new List<Guid>();
            // Index 0 is the catch-all setting for items outside every listed application
            // category, so this loop starts at 1. Each later setting accumulates only the items
            // whose category it lists.
            for (int i = 1; i < accumulationGroupSettings.Count; i++)
            {
                group = accumulationGroupSettings[i];

                // An empty Guid means "not set". It becomes null so that GetAccumulationResults
                // falls back to looking up the report group from the category or the material.
                Guid? reportGroupId = group.ReportGroupId == Guid.Empty ? (Guid?)null : group.ReportGroupId;
                Guid? reportGroupItemSettingsId = group.ReportGroupItemSettingsId == Guid.Empty ? (Guid?)null : group.ReportGroupItemSettingsId;

                filteredAppCatIds.AddRange(group.ApplicationCategoryIds);

                accumulationResultSets.AddRange(GetAccumulationResults(
                    items.Where(item => group.ApplicationCategoryIds.Contains(item.ApplicationCategoryId.GetValueOrDefault())),
                    accumulationSchemeId,
                    reportGroupId,
                    reportGroupItemSettingsId,
                    entity,
                    transaction,
                    pricingEngine));
            }

            Guid? remainingReportGroupId = null;
            Guid? remainingReportGroupItemSettingsId = null;

            // Process for item that was not included in any of the custom application categories. 
            if (accumulationGroupSettings.Any())
            {
                group = accumulationGroupSettings[0];
                remainingReportGroupId = group.ReportGroupId == Guid.Empty ? (Guid?)null : group.ReportGroupId;
                remainingReportGroupItemSettingsId = group.ReportGroupItemSettingsId == Guid.Empty ? (Guid?)null : group.ReportGroupItemSettingsId;
            }

            accumulationResultSets.AddRange(GetAccumulationResults(
                items.Where(item => !filteredAppCatIds.Contains(item.ApplicationCategoryId.GetValueOrDefault())),
                accumulationSchemeId,
                remainingReportGroupId,
                remainingReportGroupItemSettingsId,
                entity,
                transaction,
                pricingEngine));

            return accumulationResultSets;
        }

        /// <summary>
        /// Removes sets from the <see cref="Structure"/> and <see cref="OrderTransaction"/>
        /// </summary>
        /// <param name="setIds">The collection of <see cref="Set"/> guid ids to be removed</param>
        /// <param name="entity">The <see cref="BaseEntity"/> to remove from the <see cref="OrderTransaction"/></param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        public void RemoveSets(IEnumerable<Guid> setIds, BaseEntity entity, OrderTransaction transaction)
        {
            // The result of this call is discarded.
            BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Set).Name);

            Structure structureEntity = null;
            if (entity is Structure)
            {
                structureEntity = entity as Structure;
            }
            else
            {
                var parentSet = entity as Set;
                // A set's StructureId must match one of the transaction's structures, or First
                // throws.
                structureEntity = transaction.GetStructures().Where(x => x.Id == parentSet.StructureId).First();
            }

            var setsToBeRemoved = structureEntity.GetSets().TraverseDepthFirst(x => x.SubSets).Where(x => setIds.Contains(x.Id)).ToList();

            foreach (var set in setsToBeRemoved)
            {
                // first clear removed pieces relationship to set before removing items in set
                foreach (var item in set.GetItems())
                {
                    // The cast assumes every item in a consolidated set is an AggregateItem. Any
                    // other item type throws InvalidCastException.
                    AggregateItem aggregateItem = (AggregateItem)item;
                    aggregateItem.SetId = null;
                    aggregateItem.SetDbId = null;
                }

                // remove from individual items
                foreach (var item in _structureMBC.GetItems(structureEntity).OfType<IndividualItem>().Where(x => x.AggregateSetId.HasValue && setsToBeRemoved.Select(y => y.Id).ToList().Contains(x.AggregateSetId.Value)).ToList())
                {
                    item.AggregateSetDbId = null;
                    item.AggregateSetId = null;
                }

                // remove piece/aggregateItem from set and aggregate/accumulated sets
                while (set.GetItems().Any())
                {
                    set.GetItems().RemoveAt(0);
                }

                // remove set from structure or parent set
                if (structureEntity.Id == set.ParentId)
                    structureEntity.GetSets().Remove(set);
                else
                    structureEntity.GetSets().TraverseDepthFirst(x => x.SubSets).FirstOrDefault(x => x.Id == set.ParentId).GetSets().Remove(set);
            }
        }

        /// <summary>
        /// Unconsolidates <see cref="BaseEntity"/> in structure
        /// </summary>
        /// <param name="structure">The <see cref="Structure"/> whose child <see cref="Set"/> items are to be removed</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/> object</param>
        /// <param name="type"></param>
        ///<returns>Is the structure unconsolidated</returns>
        public bool UnConsolidateStructure(Structure structure, OrderTransaction transaction, ApplicationSelectionListItemType type)
        {
            bool isUnconsolidated = false;
            List<AggregateSet> aggregateSets = structure.GetSets().TraverseDepthFirst(x => x.SubSets).OfType<AggregateSet>().Where(x => x.SetType.ApplicationSelectionListItemType == type).ToList();
            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(transaction.ProjectId, null, false);
            bool autoPopulateDeliveryGroup = project?.Facility.AutoPopulateSdg == true;
            // This query is deferred. It is evaluated here, before RemoveSets runs, so it still
            // sees the items of the sets.
            var aggregateItemIds = aggregateSets.SelectMany(aggrSet => aggrSet.GetItems()).Select(item => item.Id);
            // When delivery groups are auto-populated and the structure has exactly one delivery
            // group, that group is system-filled. Its entries for the aggregate items are dropped
            // here, because those items are about to be removed.
            if (aggregateItemIds.Any() && autoPopulateDeliveryGroup && structure.DeliveryGroups.Count() == 1)
            {
                var structureDeliveryGroup = structure.DeliveryGroups.ElementAt(0);
                // ToList takes a copy so the loop can remove entries from GroupItems while it
                // runs.
                foreach (var groupItem in structureDeliveryGroup.GroupItems.OfType<GroupItem>().ToList())
                {
                    if (aggregateItemIds.Contains(groupItem.ItemId))
                    {
                        structureDeliveryGroup.GroupItems.Remove(groupItem);
                    }
                }
            }
            if (aggregateSets.Any())
            {
                isUnconsolidated = true;
                RemoveSets(aggregateSets.Select(x => x.Id), structure, transaction);
                _transactionMBC.Update(transaction, false, true);
            }

            return isUnconsolidated;
        }

        /// <summary>
        /// Gets a value indicating whether any items in a structure are in a delivery group
        /// </summary>
        /// <param name="structure">The structure to retrieve relevant groups from</param>
        /// <param name="transaction">The transaction object being interacted with</param>
        /// <returns>True if any items in structure belong to a delivery group</returns>
        public bool AreAnyItemsInAGroup(Structure structure, OrderTransaction transaction)
        {
            bool result = false;

            // Both the source pieces and the aggregate pieces count, so a structure that is
            // already consolidated is still reported as grouped.
            IEnumerable<Guid> structureItemIds = _structureMBC.GetItems(structure).Where(x => x is IndividualItem || x is AggregateItem).Select(x => x.Id).ToList();

            if (structureItemIds.Any())
            {
                foreach (var groupItem in GetRelevantGroups(structure, transaction).SelectMany(x => x.GroupItems.OfType<GroupItem>()))
                {
                    if (structureItemIds.Contains(groupItem.ItemId))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Aggregates the Item data to the BaseEntity provided
        /// </summary>
        /// <param name="parent">The <see cref="BaseEntity"/> parent</param>
        /// <param name="transaction">The <see cref="OrderTransaction"/></param>
        /// <param name="onImport"></param>
        public void AggregateToEntity(BaseEntity parent, OrderTransaction transaction, bool onImport)
        {
            var pricingEngine = PricingEngineFactory.Create(transaction);
            var consolidationItems = GetAvailableItemsForAggregation(transaction, parent, out var structure, onImport).ToList();

            if (!onImport) 
                consolidationItems = FilterOutGroupItems(structure, transaction, consolidationItems, true).ToList();

            var setGroupings = FillAggregateParents(transaction, parent, consolidationItems, pricingEngine, out var aggregateSets);

            EntityCollection<Set> entityCollectionSets;

            if (parent is Structure structureEntity)
            {
                // For a Structure parent, this is the same instance that
                // GetAvailableItemsForAggregation returned as the out parameter.
                entityCollectionSets = structure.GetSets();
            }
            else
            {
                entityCollectionSets = (parent as Set)?.GetSets();
            }

            // A set is only kept when at least one of its items has a positive quantity. Sets
            // whose pieces are all zero are dropped, and their source items stay unassigned.
            foreach (var entry in setGroupings.Where(entry => entry.Key.Items.Any(i => i.TotalQuantity > 0)))
            {
                // For individual items that were actually consolidated, set the "AggregateSetId" value. 
                // Note: This strategy is used instead of a simple "set.Pieces.IndividualItems" because after 
                // the sets are complete (the loop below), a subsequent RemoveQuantity operation may remove
                // some of the individual items from the Aggregate while still keeping the Aggregate in the "filtered" set.
                foreach (var wrappedItem in entry.Value)
                {
                    ((IndividualItem)wrappedItem).AggregateSetId = entry.Key.Id;
                }

                // Remove zero qty pieces from the set.
                foreach (var piece in entry.Key.GetItems().Where(x => x.TotalQuantity == 0).ToList())
                {
                    entry.Key.GetItems().Remove(piece);
                }

                // Add the constructed set.
                entityCollectionSets.Add(entry.Key);
            }

            pricingEngine.SumPricingToOT(transaction);
            _transactionMBC.Update(transaction, false, true);
        }

        /// <summary>
        /// Get a list of all the available items for aggregation
        /// </summary>
        /// <param name="orderTransaction">The order transaction</param>
        /// <param name="parent">The parent items are found from</param>
        /// <param name="structure">The structure of the parent</param>
        /// <param name="onImport"></param>
        /// <returns>An IEnumerable of all available items</returns>
        public IEnumerable<IndividualItem> GetAvailableItemsForAggregation(OrderTransaction orderTransaction, BaseEntity parent, out Structure structure, bool onImport)
        {
            IEnumerable<IndividualItem> items = new List<IndividualItem>();
            var structureEntity = parent as Structure;
            if (structureEntity != null)
            {
                structure = structureEntity;
                items = _structureMBC.GetItems(parent).OfType<IndividualItem>();
            }
            else
            {
                var set = parent as Set;
                if (set != null)
                {
                    // FirstOrDefault yields null when no structure matches. A caller that passes
                    // this structure on to FilterOutGroupItems would then fail.
                    structure = orderTransaction.Structures.FirstOrDefault(s => s.Id == set.StructureId);
                    items = _setMBC.GetItems(parent).OfType<IndividualItem>();
                }
                else
                {
                    // When the parent is neither a Structure nor a Set, the structure is null and
                    // the empty list is returned unfiltered.
                    structure = null;
                }
            }

            // Filter consolidation items to only piece type items.  The filtering needs to be at least performed for items within the structure.
            // However, it will need to be performed for items within the order (for any "DoNotConsolidate" flags).
            items = items.Where(item => item.Piece.MaterialId != null && item.AggregateSetId == null);

            if (onImport)
            {
                // On import, only items that reference the framing model or come from the bill of
                // materials are consolidated.
                items = items.Where(x => x.FramingModelReferences.Any() || x.IsBOMItem);
            }

            return items;
        }

        /// <summary>
        /// Used to fill in the aggregateParents
        /// </summary>
        /// <param name="orderTransaction">The order transaction</param>
        /// <param name="parent">The parent items are added to</param>
        /// <param name="availableItems">The available items for aggregation</param>
        /// <param name="pricingEngine">The pricing engine to use for updating material cost</param>
        /// <param name="aggregateSets"></param>
        /// <returns>The aggregateSets with the items</returns>
        public Dictionary<AggregateSet, IEnumerable<Item>> FillAggregateParents(OrderTransaction orderTransaction, BaseEntity parent,
            IEnumerable<IndividualItem> availableItems, IPricingEngine pricingEngine, out List<AggregateItemWrapper> aggregateSets)
        {
            Dictionary<AggregateSet, IEnumerable<Item>> setGroupings = new Dictionary<AggregateSet, IEnumerable<Item>>();
            aggregateSets = new List<AggregateItemWrapper>();
            if (availableItems == null)
            {
                return setGroupings;
            }

            // Ensure the report group and item-type relationships are cached
            ReportGroupRelationshipManagerBC.RefreshReportGroupRelationships();

            // Process aggregateRequests per ReportGroupId and per Structure (material+length+costCategory bases)
            var reportGroups = ManagerBCMapper.Instance.GetManagerBC<ReportGroupManagerBC, ReportGroup>().GetReportGroupNames();

            // Items without a report group form one group under a null key. That group gets no
            // wrapper entry and no item settings, but it is still aggregated.
            foreach (IGrouping<Guid?, IndividualItem> reportGroupedItems in availableItems.GroupBy(i => i.ReportGroupId))
            {
                // If there is a need to determine if ReportGroup or Piece is present, this is how.
                Guid? reportGroupItemSettingsId = null;

                if (reportGroupedItems.Key != null)
                {
                    var reportGroup = reportGroups.FirstOrDefault(r => r.Id == reportGroupedItems.Key.Value);

                    if (reportGroup != null)
                    {
                        // Each report group is inserted at the front, so the wrappers end up in
                        // the reverse of the grouping order.
                        aggregateSets.Insert(0, new AggregateItemWrapper(reportGroup.Id, reportGroup.Value));
                        var relationship = ApplicationModel.ReportGroupRelationships.FirstOrDefault(rgr => rgr.ReportGroupId == reportGroup.Id);

                        reportGroupItemSettingsId = relationship?.ItemSettingsId;
                    }
                }

                CreateAggregateItems(orderTransaction, parent, reportGroupedItems, reportGroupedItems.Key, reportGroupItemSettingsId, pricingEngine)
                    .ForEach(x => setGroupings.Add(x.AggregateSet, x.WrappedIndividualItems));
            }

            return setGroupings;
        }

        /// <summary>
        /// Checks against the items in the selected groups, and filters out the items already in a group from the items to be consolidated
        /// </summary>
        /// <param name="structure">The structure to retrieve relevant groups from</param>
        /// <param name="transaction">The transaction object being interacted with</param>
        /// <param name="consolidationItems">The items to be consolidated</param>
        /// <param name="suppressDialog">Value indicating if a message dialog should be shown when items are removed</param>
        /// <returns>An IEnumerable of the items to be consolidated after items already in groups are accounted for</returns>
        public IEnumerable<IndividualItem> FilterOutGroupItems(Structure structure, OrderTransaction transaction, IEnumerable<IndividualItem> consolidationItems, bool suppressDialog)
        {
            var groupManagerBc = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            IEnumerable<IndividualItem> itemsForConsolidation = consolidationItems;
            List<Guid> itemIds = new List<Guid>();
            // Every id found in any relevant group is excluded from consolidation. Duplicate ids
            // across groups do no harm, because the list is only used for Contains checks.
            foreach (var group in GetRelevantGroups(structure, transaction))
            {
                var groupItems = groupManagerBc.GetItemIdsInGroup(group);
                itemIds.AddRange(groupItems.Select(i => i.Key).ToList());
            }

            if (consolidationItems.Any(i => itemIds.Contains(i.Id)))
            {
                itemsForConsolidation = consolidationItems.Where(i => !itemIds.Contains(i.Id));

                //if the aggregate items are part of a group, give user an informational dialog.
                if (!suppressDialog)
                {
                    MessageBoxEx.ShowInformationMessage(LormeNix.ProjectManagement.Resources.Resource.AggregateItems_AlreadyInGroupMessage, MessageBoxEx.MessageBoxExButton.OK, null);
                }
            }

            // ToList makes the result eager, so later changes to group membership cannot change
            // which items were filtered.
            return itemsForConsolidation.ToList();
        }

        /// <summary>
        /// Shows the review materials dialog
        /// </summary>
        /// <returns>Result of the dialog</returns>
        public bool? ShowReviewMaterialsDialog(Guid structureGuidId, long structureDbId)
        {
            var consolidationItemsViewModel = _container.Resolve<ReviewMaterials>(new ParameterOverride("structureGuidId", structureGuidId)
                , new ParameterOverride("structureDbId", structureDbId));
            return consolidationItemsViewModel.ShowDialog();
        }

        /// <summary>
        /// Get the lists of accumulation result based on the specified items to accumulate.
        /// </summary>
        /// <param name="itemsToAccumulate">The items to accumulate.</param>
        /// <param name="accumulationSchemeId">The scheme Id used for accumulation.</param>
        /// <param name="defaultReportGroupId">The report group to use in the created set.</param>
        /// <param name="defaultItemSettingsId">The item type settings Id to use in the created set.</param>
        /// <param name="entity">The parent entity owner of the accumulation results pieces.</param>
        /// <param name="transaction">The parent transaction of the accumulation results pieces.</param>
        /// <param name="pricingEngine"></param>
        /// <returns>A list filled with set-to-accumulation_result pairs combining what category (size/matl) of iitems was accumulated, and how accumulation forms applied to them.</returns>
        private List<(AggregateSet Set, AccumulationResult AccumulationResult)> GetAccumulationResults(IEnumerable<IndividualItem> itemsToAccumulate, Guid accumulationSchemeId, Guid? defaultReportGroupId, Guid? defaultItemSettingsId, BaseEntity entity, OrderTransaction transaction, IPricingEngine pricingEngine)
        {
            var result = new List<(AggregateSet, AccumulationResult)>();
            // Despite its name, this variable holds the project's Facility, which
            // ConvertMaterial2AggregateItem receives.
            var project = _projectMBC.Get(transaction.ProjectId, null, false)?.Facility;
            Guid transactionId = Guid.Empty;
            Guid structureId = Guid.Empty;
            
            foreach (var accumulationResult in GetAccumulationResultsForItems(itemsToAccumulate, accumulationSchemeId))
            {
                // Every result returned lists at least one accumulated item, so First finds a
                // match. The cost category of the first matching item applies to every piece in
                // the set.
                var materialCostCategoryId = itemsToAccumulate.First(x => accumulationResult.AccumulatedItems.Contains(x.Id)).MaterialCostCategoryId.Value;
                var accumulated = itemsToAccumulate.Where(x => accumulationResult.AccumulatedItems.Contains(x.Id));
                var materialModel = MaterialApi.Definitions.FindMaterialModel(null, accumulationResult.MaterialId);
                var set = NewAggregateSet(materialModel, _accumulatedSetType, entity);
                set.AccumulationSchemesId = accumulationSchemeId;
                var material = materialModel.Entity;

                Guid? nullableSetAppCatId = null;

                // Ensure all application category id's for the accumulated items are the same before determining the set app cat Id.
                if (accumulated.Any())
                {
                    var firstAppCatId = accumulated.First().ApplicationCategoryId;

                    // The set takes a single application category only when every accumulated item
                    // has the same non-null category. Mixed or missing categories leave it null.
                    if (firstAppCatId != null && accumulated.All(gi => gi.ApplicationCategoryId == firstAppCatId))
                    {
                        nullableSetAppCatId = firstAppCatId;
                    }
                }

                // The report group is looked up only when the caller supplied neither id. Once
                // found, it is written back to the parameters, so later results in this loop reuse
                // it without another lookup.
                if(defaultReportGroupId == null && defaultItemSettingsId == null)
                {
                    ReportGroupRelationship relationship = null;

                    if (nullableSetAppCatId != null)
                    {
                        relationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship((Guid)nullableSetAppCatId, reportGroupRelationshipType: ReportGroupRelationshipType.ApplicationCategory);
                    }
                    
                    // if report group wasnt found based on application category, try again using material type
                    if (relationship == null)
                    {
                        // If no relationship matches the application category, or there is none,
                        // the material category is used as the fallback.
                        relationship = ReportGroupRelationshipManagerBC.GetReportGroupRelationship(material.MaterialKey.MaterialCategoryKey);
                    }
                    if (relationship != null)
                    {
                        defaultReportGroupId = relationship.ReportGroupId;
                        defaultItemSettingsId = relationship.ItemSettingsId;
                    }
                }

                // These ids are passed by ref. Once the first set has filled them, the same values
                // are used for every piece created after it.
                ItemBC.GetTransactionAndStructureIdsForItem(set, out transactionId, out structureId);

                // Create one source piece for each length/quantity pair
                foreach (var lengthQuantity in accumulationResult.LengthsAndQuantities)
                {
                    var newAgg = _itemCreatorUpdater.ConvertMaterial2AggregateItem(material, lengthQuantity.Quantity, project, pricingEngine, transactionId, structureId) as AggregateItem;
                    // Length is copied from the float ActualMeasurement, not from the original
                    // double, so both fields hold the same rounded value.
                    newAgg.Piece.ActualMeasurement = (float)lengthQuantity.Length;
                    newAgg.Piece.Length = (double)newAgg.Piece.ActualMeasurement;
                    newAgg.Piece.StockLength = (float)lengthQuantity.StockLength;
                    // Each accumulated piece counts as a single ply, so its quantity is not
                    // multiplied again by a ply count.
                    newAgg.Piece.PlyCount = new byte?((byte)1);
                    newAgg.SetId = new Guid?(set.Id);
                    newAgg.OrderTransactionDbId = transaction.DatabaseId.Value;
                    newAgg.MaterialCostCategoryId = materialCostCategoryId;
                    newAgg.ApplicationCategoryId = nullableSetAppCatId;
                    newAgg.ReportGroupId = defaultReportGroupId;
                    newAgg.ItemSettingsId = defaultItemSettingsId;
                    newAgg.ItemType = ItemAndPieceType.Aggregate;

                    ItemBC.AssignStructureIdToItem(newAgg, set);
                    SetBC.AddItem(set, newAgg);

                    _priceService.CalculatePriceForIndividualOrCompositeItem(pricingEngine, newAgg, transaction);
                }

                result.Add((set, accumulationResult));
            }

            return result;
        }

        /// <summary>
        /// Calls the accumulation API to get accumulation results for specified items.
        /// </summary>
        /// <param name="itemsToAccumulate">The items to accumulate.</param>
        /// <param name="accumulationSchemeId">The scheme Id to use for accumulation.</param>
        /// <returns>The list of generated accumulation results.</returns>
        private List<AccumulationResult> GetAccumulationResultsForItems(IEnumerable<IndividualItem> itemsToAccumulate, Guid accumulationSchemeId)
        {
            var accumulationInputForPiece = new List<AccumulationInput>();
            var accumulationResults = new List<AccumulationResult>();

            var accumulationScheme = AccumulationAPI.Instance.GetAccumulationScheme(accumulationSchemeId);

            if (accumulationScheme != null && itemsToAccumulate != null && itemsToAccumulate.Any())
            {
                // Generate lists of parameters needing to be provided to the accumulation functions per item
                foreach (var item in itemsToAccumulate)
                {
                    var propertyCalculators = new DynamicPropertyCalculatorProvider().GetCalculators(item);
                    var qty = (float)item.TotalQuantity;

                    if (item.Piece.PlyCount != null)
                    {
                        // Input quantity is total quantity times ply count. For example, 4 items
                        // at 2 plies give 8. An item with a null ply count goes in as its total quantity.
                        qty = (item.TotalQuantity * item.Piece.PlyCount.Value);
                    }

                    accumulationInputForPiece.Add(new AccumulationInput(item.Id, item.Piece.MaterialId.Value, item.Piece.StockLength, qty, propertyCalculators, item.MaterialCostCategoryId.Value));
                }

                accumulationResults = AccumulationAPI.Instance
                                                        .Accumulate(accumulationScheme, accumulationInputForPiece)
                                                        .Where(x => x.AccumulatedItems.Any())
                                                        .ToList();

                // Eliminate zero qty entries for each size/qty
                foreach (var accumulationResult in accumulationResults)
                {
                    // Length and stock combinations with zero quantity would create empty pieces.
                    // The list is refilled in place because the property is reused afterwards.
                    var lengthsAndQuantities = accumulationResult.LengthsAndQuantities.Where(x => x.Quantity > 0).ToList();

                    accumulationResult.LengthsAndQuantities.Clear();
                    accumulationResult.LengthsAndQuantities.AddRange(lengthsAndQuantities);
                }
            }

            return accumulationResults;
        }

        /// <summary>
        /// Get the structure for the transaction using the parent.
        /// </summary>
        /// <param name="entity">The item's parent.</param>
        /// <param name="transaction">The order transaction containing the parent.</param>
        /// <returns>The structure containing the items.</returns>
        private Structure GetStructureFromEntity(BaseEntity entity, OrderTransaction transaction)
        {
            Structure structure = entity as Structure;
            if (structure == null)
            {
                var set = entity as Set;
                if (set != null)
                {
                    structure = transaction.GetStructures().Where(x => x.Id == set.StructureId).First();
                }
            }

            return structure;
        }

        /// <summary>
        /// Created aggregate items to fill an aggregate set for the specified items.
        /// </summary>
        /// <param name="orderTransaction">The transaction containing the structures with the items.</param>
        /// <param name="parent">The parent to fill with the aggregate set.</param>
        /// <param name="availableItemsForAggregation">The items to use for aggregation.</param>
        /// <param name="reportGroupId">The user-facing Report Group.</param>
        /// <param name="reportGroupItemSettingsId">The user-facing Report Group's target/default Item Settings.</param>
        /// <param name="pricingEngine">The engine to use to update prices after material replacement, 'ripping' (that is, replacing multiple pieces with direct-sell items that are longer lengths), etc.</param>
        /// <returns>A filled list of set-to-individual-items pairs.</returns>
        private List<(AggregateSet AggregateSet, IGrouping<Guid?, IndividualItem> WrappedIndividualItems)> CreateAggregateItems(OrderTransaction orderTransaction, BaseEntity parent
            , IEnumerable<IndividualItem> availableItemsForAggregation, Guid? reportGroupId, Guid? reportGroupItemSettingsId, IPricingEngine pricingEngine)
        {
            var projectFacility = _projectMBC.Get(orderTransaction.ProjectId, null, false)?.Facility;
            var materialSetPairs = new List<(AggregateSet, IGrouping<Guid?, IndividualItem>)>();
            var materialCostCategories = new Dictionary<Guid, IMaterialCostCategoryModel>();
            Guid transactionId = Guid.Empty;
            Guid structureId = Guid.Empty;

            foreach (var materialGrouping in availableItemsForAggregation.GroupBy(x => x.Piece.MaterialId))
            {
                // The quantity is summed across every structure in the material group, and that
                // same total is passed in once for each structure below. Casting to int drops any
                // fraction, so for example 3.7 becomes 3.
                var totalQty = materialGrouping.Sum(g => g.TotalQuantity);
                var materialModel = MaterialApi.Definitions.FindMaterialModel(null, materialGrouping.Key.Value);
                var aggregateQtys = new List<AggregateCostInfo>();
                foreach (var categoryGrouping in materialGrouping.GroupBy(x => x.StructureId))
                {
                    // StructureId is matched here rather than Id, so the items' StructureId must
                    // correspond to that field.
                    var structure = orderTransaction.Structures.First(x => x.StructureId == categoryGrouping.Key);

                    var materialCostCategory = pricingEngine.GetMaterialCostCategoryForMaterialCategory(structure.MaterialCostSchemeId.Value, materialGrouping.First().Piece.MaterialCategoriesID.Value);

                    // The first cost category found for each structure key is cached. Later
                    // lookups for the same structure do not replace it.
                    if (!materialCostCategories.ContainsKey(categoryGrouping.Key))
                    {
                        materialCostCategories.Add(categoryGrouping.Key, materialCostCategory);
                    }
                    
                    aggregateQtys.AddRange(_materialCostsApi.AggregateMaterialQuantity(materialModel, (int)totalQty, materialCostCategory).ToList());
                }

                if (aggregateQtys.Any())
                {
                    var set = NewAggregateSet(materialModel, _aggregateSetType, parent);

                    ItemBC.GetTransactionAndStructureIdsForItem(set, out transactionId, out structureId);

                    foreach (var aggregateQty in aggregateQtys)
                    {
                        var material = aggregateQty.Material.Entity;

                        var newAgg = _itemCreatorUpdater.ConvertMaterial2AggregateItem(material, aggregateQty.Quantity, projectFacility, pricingEngine
                            , transactionId, structureId);
                        newAgg.SetId = set.Id;
                        newAgg.OrderTransactionDbId = orderTransaction.DatabaseId.Value;
                        newAgg.ReportGroupId = reportGroupId;
                        newAgg.ItemSettingsId = reportGroupItemSettingsId;
                        // The cost category is keyed by the structureId that
                        // GetTransactionAndStructureIdsForItem produced. This only works when that
                        // id matches one of the StructureId keys cached above.
                        newAgg.MaterialCostCategoryId = materialCostCategories[structureId].Id;

                        ItemBC.AssignStructureIdToItem(newAgg, set);
                        SetBC.AddItem(set, newAgg);

                        _priceService.CalculatePriceForIndividualOrCompositeItem(pricingEngine, newAgg, orderTransaction);
                    }

                    // The whole material group is paired with the set. The caller marks every item
                    // in it as consolidated into that set.
                    materialSetPairs.Add((set, materialGrouping));
                }
            }

            return materialSetPairs;
        }

        /// <summary>
        /// Gets relevant groups.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="transaction">The transaction.</param>
        /// <returns>A list of relevant groups.</returns>
        private List<Group> GetRelevantGroups(Structure structure, OrderTransaction transaction)
        {
            var groups = new List<Group>();
            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(transaction.ProjectId, transaction.ProjectDbId, false);
            bool autoPopulateDeliveryGroup = false;
            if (project != null)
            {
                autoPopulateDeliveryGroup = project.Facility.AutoPopulateSdg;
            }

            // Since we want to consider all items in the order (regardless of whether individual items have been changed - rather than items just part of the structure),
            // we must get the groups associated with the transaction rather than the structure.  
            groups.AddRange(structure.ProductionGroups.OfType<Group>().Concat(transaction.InvoiceGroups.Where(x => !x.IsSystemManaged)));
            // A single auto-populated delivery group is system-filled, so it does not exclude
            // items. In every other case, delivery groups are counted.
            if (!autoPopulateDeliveryGroup || structure.DeliveryGroups.Count() != 1)
            {
                groups.AddRange(structure.DeliveryGroups);
            }

            return groups;
        }

        /// <summary>
        /// Helper method to create an aggregate set.
        /// </summary>
        /// <param name="materialModel">The material model to associate with the aggregate set.</param>
        /// <param name="aggregateSetType">The type of set to create.</param>
        /// <param name="parent">The parent item that the set will belong to.</param>
        /// <returns>An aggregate set.</returns>
        private AggregateSet NewAggregateSet(MaterialModel materialModel, ApplicationSelectionListItem aggregateSetType, BaseEntity parent)
        {
            AggregateSet set = (AggregateSet)_setBC.CreateAggregateEntityByParent(parent);
            // The set is named from the material description, falling back to the material name
            // when the description is blank.
            set.Name = string.IsNullOrWhiteSpace(materialModel.Description) ? materialModel.Name : materialModel.Description;
            set.SetType = aggregateSetType;

            return set;
        }
    }
}
