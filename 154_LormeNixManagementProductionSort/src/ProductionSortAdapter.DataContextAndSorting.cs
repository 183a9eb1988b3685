/*
 * Turns data-context selections into entities and builds the list of production items to sort.
 * Set, item and group parts are looked up in the entity cache first. On a miss, sets and items are
 * loaded through their manager BC. Groups and banding packs are found by loading their owning
 * order transaction and then querying the cache again. AddItemsToSortList clears the shared sort
 * state and sends each selection part to a type-specific handler, all of which fill one list. The
 * structure handler sets the current structure, order transaction and project fields, and
 * GetProjectItemSortOrder depends on those fields already being set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Orders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Sorting;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        #region Data Context Methods

        /// <summary>
        /// Returns null in three cases: the part is not a Set context, the validated context names
        /// another business object type, or no database id can be read. On a cache miss the set is
        /// loaded through SetManagerBC instead.
        /// </summary>
        private Set GetSetFromDataContextPart(DataContextPart dcPart)
        {
            // The null-conditional gives a null ContextType for a null part, which never equals
            // Set, so a null part returns null here instead of throwing.
            if (dcPart?.ContextType != DataContextType.Set) return null;
            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            // A null validated type is accepted, so only a non-null type that differs from the
            // expected one rejects the part.
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.Set) return null;
            if (dbid == null) return null;

            var set = EntityCacheFactory.Instance.GetCache<Set>().FirstOrDefault(et => et.DatabaseId == dbid);

            //We dint find the set, try to find it and bring it to the cache.
            if (set == null)
            {
                var mangerBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();
                set = mangerBC.Get(databaseId:dbid);
            }

            return set;
        }

        /// <summary>
        /// Follows the same rules as the set lookup, but the cache query also requires ItemType
        /// Item, so a cached piece with the same database id is not returned; the manager fallback
        /// applies no such type filter.
        /// </summary>
        private Item GetItemFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart?.ContextType != DataContextType.Item) return null;

            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.Item) return null;
            if (dbid == null) return null;

            var item = EntityCacheFactory.Instance.GetCache<Item>()
                .FirstOrDefault(et => et.DatabaseId == dbid && et.ItemType == ItemAndPieceType.Item);

            if (item == null)
            {
                var mangerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                item = mangerBC.Get(databaseId: dbid);
            }

            return item;
        }

        /// <summary>
        /// When the group is not in the cache, the method asks GroupManagerBC for the key pair of
        /// the order transaction that owns it, loads that transaction, and then queries the same
        /// cache again.
        /// </summary>
        private StructureProductionGroup GetProductionGroupFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart?.ContextType != DataContextType.ProductionGroup) return null;

            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.ProductionGroup) return null;
            if (dbid == null) return null;

            var cache = EntityCacheFactory.Instance.GetCache<StructureProductionGroup>();

            //Find the production group in the cache
            var productionGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);

            if (productionGroup == null)
            {
                //We dint find the group in the cache, bring it there and get the production group from there.
                var orderTransactionId = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetOtDatabaseIdOfGroup(dbid.Value, GroupType.StructureProductionGroup);

                // The value returned by Get is not used, because the group is read back from the
                // cache afterwards. If loading the transaction did not put the group into the
                // cache, the method returns null.
                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(orderTransactionId.Key, orderTransactionId.Value);
                productionGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);
            }

            return productionGroup;
        }

        /// <summary>
        /// Uses the same cache-then-owning-transaction pattern as the production group lookup, with
        /// GroupType.StructureDeliveryGroup as the group type.
        /// </summary>
        private StructureDeliveryGroup GetDeliveryGroupFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart?.ContextType != DataContextType.DeliveryGroup) return null;

            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.DeliveryGroup) return null;
            if (dbid == null) return null;

            var cache = EntityCacheFactory.Instance.GetCache<StructureDeliveryGroup>();

            //Find the delivery group in the cache.
            var deliveryGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);

            if (deliveryGroup == null)
            {
                //We dint find the group in the cache, bring it there and get the delivery group from there.
                var orderTransactionId = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetOtDatabaseIdOfGroup(dbid.Value, GroupType.StructureDeliveryGroup);

                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(orderTransactionId.Key, orderTransactionId.Value);
                deliveryGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);
            }

            return deliveryGroup;
        }

        /// <summary>
        /// Banding packs are validated against CommonBusinessObjectType.Taping and resolved through
        /// GroupType.Taping, not a type named after banding packs; otherwise this is the same
        /// two-step cache lookup as the group methods.
        /// </summary>
        private BandingPack GetBandingPackFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart?.ContextType != DataContextType.BandingPack) return null;

            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.Taping) return null;
            if (dbid == null) return null;

            var cache = EntityCacheFactory.Instance.GetCache<BandingPack>();

            //Find the banding pack in the cache.
            var bandingPack = cache.FirstOrDefault(et => et.DatabaseId == dbid);

            if (bandingPack == null)
            {
                //We dint find the banding pack in the cache, bring it there and get the it from there.
                var orderTransactionId = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetOtDatabaseIdOfGroup(dbid.Value, GroupType.Taping);

                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(orderTransactionId.Key, orderTransactionId.Value);
                bandingPack = cache.FirstOrDefault(et => et.DatabaseId == dbid);
            }

            return bandingPack;
        }

        /// <summary>
        /// Uses the same two-step cache lookup for invoice groups, asking GroupManagerBC with
        /// GroupType.InvoiceGroup for the owning transaction's key pair.
        /// </summary>
        private InvoiceGroup GetInvoiceGroupFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart?.ContextType != DataContextType.InvoiceGroup) return null;

            var dbid = GetAndValidateContextId(dcPart, out var dataContextType);
            if (dataContextType != null && dataContextType != CommonBusinessObjectType.InvoiceGroup) return null;
            if (dbid == null) return null;

            var cache = EntityCacheFactory.Instance.GetCache<InvoiceGroup>();

            //Find the invoice group in the cache.
            var invoiceGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);

            if (invoiceGroup == null)
            {
                //We dint find the group in the cache, bring it there and get the invoice group from there.
                var orderTransactionId = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetOtDatabaseIdOfGroup(dbid.Value, GroupType.InvoiceGroup);

                ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(orderTransactionId.Key, orderTransactionId.Value);
                invoiceGroup = cache.FirstOrDefault(et => et.DatabaseId == dbid);
            }

            return invoiceGroup;
        }

        #endregion Data Context Methods

        #region Entity Sorting

        /// <summary>
        /// Returns every production item gathered from all selection parts, collected in one list
        /// across the loop. Context types with no case in the switch add nothing. The production
        /// group and invoice group handlers are not given onlyIncludeItemsNotInProductionGroups.
        /// </summary>
        private IEnumerable<IProductionItem> AddItemsToSortList(IEnumerable<DataContextPart> currentDataSelection,
                                                                  IEnumerable<Tuple<Guid, long>> itemsToExclude, bool onlyIncludeItemsNotInProductionGroups, bool separateTrussRuns)
        {
            // Reset at the start of each call so that id maps, sorted items, delivery date, group
            // reference and the wall flag left by an earlier sort do not carry into this one.
            _itemIdMap.Clear();
            _pieceIdMap.Clear();
            _sortedItems.Clear();
            _productionFileDeliveryDate = null;
            _currentProductionGroupReference = string.Empty;
            _sortedItemsContainsWalls = false;

            var entitiesToSort = new List<IProductionItem>();
            foreach (var dcPart in currentDataSelection)
            {
                DataContextType dcType = dcPart.ContextType;
                switch (dcType)
                {
                    case DataContextType.ProductionGroup:
                        AddProductionGroupItemsToSortList(dcPart, itemsToExclude, entitiesToSort, separateTrussRuns);
                        break;

                    case DataContextType.DeliveryGroup:
                        AddDeliveryGroupItemsToSortList(dcPart, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns);
                        break;

                    case DataContextType.BandingPack:
                        AddBandingPackItemsToSortList(dcPart, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns);
                        break;

                    case DataContextType.Structure:
                        AddStructureItemsToSortList(dcPart, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns, false);
                        break;

                    case DataContextType.Set:
                        AddSetItemsToSortList(dcPart, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns);
                        break;

                    case DataContextType.Item:
                        AddSingleItemToSortList(dcPart, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns);
                        break;

                    case DataContextType.InvoiceGroup:
                        AddInvoiceGroupItemsToSortList(dcPart, itemsToExclude, entitiesToSort, separateTrussRuns);
                        break;

                    // A transaction is expanded only when every structure with a model links to
                    // the same model; otherwise this part adds nothing. Each structure is wrapped
                    // in a Structure context part that carries its database id, and it is passed
                    // with originalContextIsOT set to true so the delivery date comes from the
                    // transaction.
                    case DataContextType.Transaction:
                        OrderTransaction ot = GetOrderTransactionFromDataContextPart(dcPart);

                        //If all structures are linked, the models can be combined, so sort them together
                        if (ot != null && OrderTransactionManagerBC.AreAllStructuresWithAModelLinkedToTheSameModel(ot))
                        {
                            foreach (var structure in ot.Structures)
                            {
                                var dcp = new DataContextPart(DataContextType.Structure, structure.DatabaseId.ToString(), DataContextValueType.Id);
                                AddStructureItemsToSortList(dcp, itemsToExclude, entitiesToSort, onlyIncludeItemsNotInProductionGroups, separateTrussRuns, true);
                            }

                            // The structure handler leaves _currentStructure set to the last
                            // structure it processed, so it is cleared once several structures
                            // have been combined.
                            _currentStructure = null;
                        }
                        break;
                }
            }

            return entitiesToSort;
        }

        /// <summary>
        /// Flattens the project's sort tree, starting at the project id, into an ordered list of
        /// owner guids. It reads _currentOrderTransaction, so that field must be set before the
        /// call.
        /// </summary>
        private List<Guid> GetProjectItemSortOrder()
        {
            var projectSortInfo = SortInfoManagerBC.GetSortInfoForProject(_currentOrderTransaction.ProjectDbId, true);
            var projectItemSortOrder = new List<Guid>(projectSortInfo.Count());
            AddToProjectItemSortOrder(projectItemSortOrder, projectSortInfo, _currentOrderTransaction.ProjectId);
            return projectItemSortOrder;
        }

        /// <summary>
        /// Walks the tree depth-first in pre-order, visiting the children of parentId in ascending
        /// SortOrder and adding each child before its descendants. For example, a project whose
        /// children are A (order 1) and B (order 2), where A has child C, gives A, C, B. Each level
        /// scans the whole sort info sequence again.
        /// </summary>
        private void AddToProjectItemSortOrder(List<Guid> projectItemSortOrder, IEnumerable<SortInfo> projectSortInfo, Guid parentId)
        {
            foreach (var sortInfo in projectSortInfo.Where(si => si.ParentId == parentId).OrderBy(si => si.SortOrder))
            {
                projectItemSortOrder.Add(sortInfo.OwnerId);
                AddToProjectItemSortOrder(projectItemSortOrder, projectSortInfo, sortInfo.OwnerId);
            }
        }

        /// <summary>
        /// Returns without adding anything if the structure is not found, has no model, or its
        /// framing model data fails to initialise. Otherwise it sets the current structure, order
        /// transaction and project before gathering items.
        /// </summary>
        private void AddStructureItemsToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude,
                                                    List<IProductionItem> entitiesToSort, bool onlyIncludeItemsNotInProductionGroups, bool separateTrussRuns, bool originalContextIsOT)
        {
            Structure structure = GetStructureFromDataContextPart(dcPart);

            if (structure == null || !structure.HasModel || !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().GetProjectByOrderTransaction(_currentOrderTransaction);

            
            // The production file delivery date is worked out only while the list is still empty
            // and a facility is set. In a combined transaction, the first structure sets the date
            // and later structures skip this step once items have been added.
            if (!entitiesToSort.Any() && _currentFacility != null)
            {
                if (originalContextIsOT)
                {
                    GetProductionFileDeliveryDateFromOrderTransaction(_currentOrderTransaction, _currentFacility.ProductionScheduleTrackingPoints);
                }
                else
                {
                    GetProductionFileDeliveryDateFromStructure(structure, _currentFacility.ProductionScheduleTrackingPoints);
                }
            }

            // Each entry pairs an item guid with a value, and only entries whose value is above
            // zero are added further down.
            var itemsToDisplay = GetItemsForEntitySort(structure, onlyIncludeItemsNotInProductionGroups);

            // Exclusion compares only the guid of each tuple; the long component is not used.
            var exIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            var projectItemSortOrder = GetProjectItemSortOrder();

            var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            // Items are ordered by their position in the project sort order. A guid missing from
            // that order gets an index of -1 and sorts first, and OrderBy keeps ties in their
            // original order. For example, with order [A, C, B] and entries B, X, A, the result is
            // X, A, B.
            foreach (var entry in itemsToDisplay.OrderBy(kvp => projectItemSortOrder.IndexOf(kvp.Key)))
            {
                if (entry.Value <= 0) continue;

                // Each item is fetched by guid. Missing or excluded items are skipped, and each
                // remaining item is added with the entry's value, this context part and structure,
                // a null fifth argument and an empty string.
                var item = itemManagerBC.Get(entry.Key);
                if (item == null || exIds.Contains(item.Id)) continue;
                AddItemToSortList(entitiesToSort, separateTrussRuns, item, null, entry.Value, dcPart, structure, string.Empty);
            }
        }

        #endregion Entity Sorting
    }
}
