/*
 * The methods turn a selected data-context part (a set, a single item, a production group, a
 * delivery group or a banding pack) into production items appended to a shared sort list. The five
 * entry methods follow the same steps. Each resolves its entity and the structure holding it, and
 * requires that structure to have a model whose framing data initialises. It then stores the
 * structure, order transaction and project in instance fields, and derives a delivery date when
 * the list is still empty. Items whose id matches the first element of an exclusion tuple are
 * skipped, and every surviving item is passed to AddItemToSortList.
 */
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        #region Private Methods

        /// <summary>
        /// Adds the items of a set to the sort list. Quantities come from GetItemsForEntitySort, so
        /// the onlyIncludeItemsNotInProductionGroups flag shapes which items and how many are
        /// offered. Entries are ordered by the project's item sort order, and only those with a
        /// positive quantity are added.
        /// </summary>
        private void AddSetItemsToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            List<IProductionItem> entitiesToSort, bool onlyIncludeItemsNotInProductionGroups,
            bool separateTrussRuns)
        {
            var set = GetSetFromDataContextPart(dcPart);

            if (set == null)
                return;

            var structure = ManagerBCMapper.Instance
                .GetManagerBC<StructureManagerBC, Structure>()
                .Get(set.StructureId);

            // Short-circuit evaluation matters here: ModelId.Value is read only after HasModel is
            // true. A false result from InitialiseFramingModelData also ends the call before any
            // shared field is touched.
            if (structure == null || !structure.HasModel ||
                !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            // These fields are assigned only after every lookup has succeeded. A rejected entity
            // therefore leaves the values from the previous call in place.
            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .GetProjectByOrderTransaction(_currentOrderTransaction);

            // The delivery date is taken only from the first entity that adds to an empty list.
            // Later calls onto a non-empty list keep that date, and nothing is read without a
            // current facility.
            if (!entitiesToSort.Any() && _currentFacility != null)
                GetProductionFileDeliveryDateFromStructure(structure,
                    _currentFacility.ProductionScheduleTrackingPoints);

            var items = GetItemsForEntitySort(set, onlyIncludeItemsNotInProductionGroups);

            // Only the Guid in each tuple is used for exclusion; the long value plays no part in
            // this method.
            var exludeIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            var projectItemSortOrder = GetProjectItemSortOrder();
            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            // Keys are ranked by their position in the project order list. If that is a standard
            // list, a key missing from it gets IndexOf -1 and sorts ahead of listed keys. OrderBy
            // is stable, so keys with equal rank keep the dictionary's enumeration order.
            foreach (var itemQuantity in items.OrderBy(kvp => projectItemSortOrder.IndexOf(kvp.Key)))
                if (itemQuantity.Value > 0)
                {
                    var item = itemManager.Get(itemQuantity.Key);

                    if (item != null && !exludeIds.Contains(item.Id))
                        AddItemToSortList(entitiesToSort, separateTrussRuns, item, null, itemQuantity.Value, dcPart, structure, string.Empty);
                }
        }

        /// <summary>
        /// Works like the set version but starts from one item. The sort candidates and their
        /// quantities still come from GetItemsForEntitySort for that item.
        /// </summary>
        private void AddSingleItemToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            List<IProductionItem> entitiesToSort, bool onlyIncludeItemsNotInProductionGroups,
            bool separateTrussRuns)
        {
            var item = GetItemFromDataContextPart(dcPart);

            if (item == null)
                return;

            var structure = ManagerBCMapper.Instance
                .GetManagerBC<StructureManagerBC, Structure>()
                .Get(item.StructureId);

            if (structure == null || !structure.HasModel ||
                !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .GetProjectByOrderTransaction(_currentOrderTransaction);

            if (!entitiesToSort.Any() && _currentFacility != null)
                GetProductionFileDeliveryDateFromSingleItem(item, _currentFacility.ProductionScheduleTrackingPoints);

            var items = GetItemsForEntitySort(item, onlyIncludeItemsNotInProductionGroups);

            var exludeIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            var projectItemSortOrder = GetProjectItemSortOrder();
            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            foreach (var itemQuantity in items.OrderBy(kvp => projectItemSortOrder.IndexOf(kvp.Key)))
                if (itemQuantity.Value > 0)
                {
                    // Named itm so it does not clash with the item resolved from the data-context
                    // part above.
                    var itm = itemManager.Get(itemQuantity.Key);

                    if (itm != null && !exludeIds.Contains(itm.Id))
                        AddItemToSortList(entitiesToSort, separateTrussRuns, itm, null, itemQuantity.Value, dcPart, structure, string.Empty);
                }
        }

        /// <summary>
        /// A production group is taken as it stands. No availability filter applies, each
        /// GroupItem's own Quantity is used, and both its ModelEntitiesId and the group reference
        /// are passed on to every added entry.
        /// </summary>
        private void AddProductionGroupItemsToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            List<IProductionItem> entitiesToSort, bool separateTrussRuns)
        {
            var group = GetProductionGroupFromDataContextPart(dcPart);

            if (group == null)
                return;

            var structure = ManagerBCMapper.Instance
                .GetManagerBC<GroupManagerBC, Group>()
                .GetStructureContainingGroup(group);

            if (structure == null || !structure.HasModel ||
                !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            // Only an empty-string reference is replaced, so the first production group processed
            // in a run keeps its reference. A null value would not be overwritten here.
            if (_currentProductionGroupReference == string.Empty)
                _currentProductionGroupReference = group.Reference;

            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .GetProjectByOrderTransaction(_currentOrderTransaction);

            if (!entitiesToSort.Any() && _currentFacility != null)
                GetProductionFileDeliveryDateFromProductionGroup(group,
                    _currentFacility.ProductionScheduleTrackingPoints);

            var exludeIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            // OfType already keeps only GroupItem instances, so the cast on the next line never
            // yields null.
            foreach (var groupItemAsObject in group.GroupItems.OfType<GroupItem>().OrderBy(gi => gi.ItemOrder))
            {
                var groupItem = groupItemAsObject as GroupItem;
                var item = itemManager.Get(groupItem.ItemId);

                if (item != null && !exludeIds.Contains(item.Id))
                    AddItemToSortList(entitiesToSort, separateTrussRuns, item, groupItem.ModelEntitiesId,
                        groupItem.Quantity, dcPart, structure, group.Reference);
            }
        }

        /// <summary>
        /// A delivery group can hold plain items and banding packs. Each entry is capped by the
        /// quantity still available from GetItemsForEntitySort. Banding packs draw from the same
        /// dictionary, so one item spread over several entries cannot be sorted more times than it
        /// is available.
        /// </summary>
        private void AddDeliveryGroupItemsToSortList(DataContextPart dcPart,
            IEnumerable<Tuple<Guid, long>> itemsToExclude, List<IProductionItem> entitiesToSort,
            bool onlyIncludeItemsNotInProductionGroups,
            bool separateTrussRuns)
        {
            var group = GetDeliveryGroupFromDataContextPart(dcPart);

            if (group == null)
                return;

            var structure = ManagerBCMapper.Instance
                .GetManagerBC<GroupManagerBC, Group>()
                .GetStructureContainingGroup(group);

            if (structure == null || !structure.HasModel ||
                !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .GetProjectByOrderTransaction(_currentOrderTransaction);

            if (!entitiesToSort.Any() && _currentFacility != null)
                GetProductionFileDeliveryDateFromDeliveryGroup(group,
                    _currentFacility.ProductionScheduleTrackingPoints);

            var availableItems = GetItemsForEntitySort(group, onlyIncludeItemsNotInProductionGroups);

            var exludeIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            foreach (var groupItem in group.GroupItems.OfType<IGroupItem>().OrderBy(gi => gi.ItemOrder))
                if (groupItem is BandingPack)
                    AddBandingPackAvailableItemsToSortList(entitiesToSort, separateTrussRuns, (BandingPack) groupItem, structure, availableItems, exludeIds, dcPart, group.Reference);
                else
                {
                    var itemGroupItem = (GroupItem) groupItem;
                    // An item missing from the availability map counts as zero available and is
                    // skipped.
                    var availableQty = availableItems.ContainsKey(itemGroupItem.ItemId)
                        ? availableItems[itemGroupItem.ItemId]
                        : 0;
                    // Worked example: an entry of 5 with 3 available gives sortQty 3. The map then
                    // drops to 0, so a later entry for the same item gets sortQty 0 and adds
                    // nothing.
                    var sortQty = Math.Min(itemGroupItem.Quantity, availableQty);

                    if (sortQty > 0)
                    {
                        var item = itemManager.Get(itemGroupItem.ItemId);

                        if (item != null && !exludeIds.Contains(item.Id))
                        {
                            AddItemToSortList(entitiesToSort, separateTrussRuns, item, itemGroupItem.ModelEntitiesId,
                                sortQty, dcPart, structure, group.Reference);
                            // The quantity is used up only after the entry is really added. A
                            // missing or excluded item leaves its availability for later entries.
                            availableItems[itemGroupItem.ItemId] -= sortQty;
                        }
                    }
                }
        }

        /// <summary>
        /// Handles a banding pack chosen directly. Its structure is looked up through the group
        /// manager, the same way as for groups.
        /// </summary>
        private void AddBandingPackItemsToSortList(DataContextPart dcPart, IEnumerable<Tuple<Guid, long>> itemsToExclude,
            List<IProductionItem> entitiesToSort, bool onlyIncludeItemsNotInProductionGroups, 
            bool separateTrussRuns)
        {
            var bandingPack = GetBandingPackFromDataContextPart(dcPart);

            if (bandingPack == null)
                return;

            var structure = ManagerBCMapper.Instance
                .GetManagerBC<GroupManagerBC, Group>()
                .GetStructureContainingGroup(bandingPack);

            if (structure == null || !structure.HasModel ||
                !InitialiseFramingModelData(structure.ModelId.Value))
                return;

            if (entitiesToSort == null)
                entitiesToSort = new List<IProductionItem>();

            _currentStructure = structure;
            _currentOrderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            _currentProject = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>()
                .GetProjectByOrderTransaction(_currentOrderTransaction);

            if (!entitiesToSort.Any() && _currentFacility != null)
                GetProductionFileDeliveryDateFromBandingPack(bandingPack,
                    _currentFacility.ProductionScheduleTrackingPoints);

            var availableItems = GetItemsForEntitySort(bandingPack, onlyIncludeItemsNotInProductionGroups);

            var exludeIds = itemsToExclude.Select(ex => ex.Item1).ToList();

            // An empty group reference is passed here, whereas the delivery-group path passes the
            // delivery group's reference for packs inside it.
            AddBandingPackAvailableItemsToSortList(entitiesToSort, separateTrussRuns, bandingPack, structure,
                availableItems, exludeIds, dcPart, string.Empty);
        }

        /// <summary>
        /// Adds a banding pack's items in ItemOrder, each capped by the caller's availability map.
        /// The map is changed in place, so callers see the reduced counts afterwards.
        /// </summary>
        private void AddBandingPackAvailableItemsToSortList(List<IProductionItem> entitiesToSort,
            bool separateTrussRuns, BandingPack bandingPack, Structure structure,
            Dictionary<Guid, int> availableItems,
            List<Guid> idsToExclude, DataContextPart dcPart, string groupRef)
        {
            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            foreach (var groupItem in bandingPack.GroupItems.OfType<GroupItem>().OrderBy(gi => gi.ItemOrder))
            {
                var availableQty = availableItems.ContainsKey(groupItem.ItemId)
                    ? availableItems[groupItem.ItemId]
                    : 0;

                // The pack's stated quantity is an upper bound. For example, a quantity of 4 with
                // 2 available sorts 2.
                var sortQty = Math.Min(groupItem.Quantity, availableQty);

                if (sortQty > 0)
                {
                    var item = itemManager.Get(groupItem.ItemId);

                    if (item != null && !idsToExclude.Contains(item.Id))
                    {
                        AddItemToSortList(entitiesToSort, separateTrussRuns, item, groupItem.ModelEntitiesId, sortQty, dcPart, structure, groupRef);
                        // Subtracting here keeps the shared map accurate for the delivery-group
                        // loop that may continue after this pack.
                        availableItems[groupItem.ItemId] -= sortQty;
                    }
                }
            }
        }

        #endregion
    }
}
