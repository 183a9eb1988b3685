/*
 * Takes soft locks on the order transaction, production groups and invoice group behind a report
 * data context part, and resolves names from the send-to-sort settings into sort provider ids. It
 * also builds item-id-to-quantity maps for a container entity and turns data context parts into
 * order transactions or structures. The lock methods share one list of EntityLock objects and a
 * ref bool flag, and each step stops once the flag goes false, so the list then holds only the
 * locks taken so far. Locks are taken in a fixed order: the project's production feature lock,
 * then the order transaction, then each structure's production groups, then the invoice group or a
 * given production group. The provider lookups all read _sortProvider and _currentFacilityId.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.UI.Utility;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Integration.Production;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Production;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.SapphireConnector;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Management.ProductionSortAdapter
{
    public partial class ProductionSortAdapter : DialogService, IProductionSortAdapter
    {
        #region Lock Items

        /// <summary>
        /// Resolves the banding pack, then the structure that contains it, then loads the order
        /// transaction through the structure's TransactionsId. If the pack or its structure is
        /// missing, nothing is added and the flag is left as it was. If the order transaction is
        /// not found, only the production groups of this one structure are locked.
        /// </summary>
        private void AddLocksForBandingPackToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var bp = GetBandingPackFromDataContextPart(dcPart);
            if (bp == null)
                return;
            var structure = ManagerBCMapper.Instance
                .GetManagerBC<GroupManagerBC, Group>()
                .GetStructureContainingGroup(bp);
            if (structure == null)
                return;
            var ot = ManagerBCMapper.Instance
                .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                .Get(structure.TransactionsId);
            LockOrderTransactionAndAllProductionGroups(ot, structure, null, entityLocks, ref lockSuccessful);
        }

        /// <summary>
        /// The invoice group's GroupContainerId is used as the order transaction id. No structure
        /// is passed, so if that transaction is not found, only the invoice group itself is locked.
        /// </summary>
        private void AddLocksForInvoiceGroupToLockList(DataContextPart dcPart, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var ig = GetInvoiceGroupFromDataContextPart(dcPart);
            if (ig == null)
                return;
            var ot = ManagerBCMapper.Instance
                .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                .Get(ig.GroupContainerId);
            LockOrderTransactionAndAllProductionGroups(ot, null, ig, entityLocks, ref lockSuccessful);
        }

        /// <summary>
        /// The structure argument is used only when ot is null. The invoice group is locked last,
        /// and only after every earlier step in this call has succeeded, because each failure
        /// returns at once.
        /// </summary>
        private void LockOrderTransactionAndAllProductionGroups(OrderTransaction ot, Structure structure, InvoiceGroup invoiceGroup, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            if (ot != null)
            {
                // The feature lock comes first, so a project whose production feature cannot be
                // edit-locked gets no entity locks at all.
                LockProductionSortFeature(ot.ProjectId, entityLocks, ref lockSuccessful);
                if (!lockSuccessful)
                    return;
                // Builds a reference text such as "<type name> - <reference label> #1234", which
                // is passed to the lock as its lock reference.
                var otNameString = string.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, ot.Reference);
                AddEntityLock(ot, otNameString, entityLocks, ref lockSuccessful);
                if (!lockSuccessful)
                    return;
                // Stops at the first structure whose production groups cannot all be locked.
                foreach (var st in ot.Structures)
                {
                    LockAllProductionGroupsInStructure(st, entityLocks, ref lockSuccessful);
                    if (!lockSuccessful)
                        return;
                }
            }
            else if (structure != null)
            {
                LockAllProductionGroupsInStructure(structure, entityLocks, ref lockSuccessful);
                if (!lockSuccessful)
                    return;
            }
            if (invoiceGroup != null)
            {
                var igNameString = string.Format("{0} - {1} #{2}", Resource.InvoiceGroup_DisplayName, Resource.ReferencePropertyName, invoiceGroup.Reference);
                AddEntityLock(invoiceGroup, igNameString, entityLocks, ref lockSuccessful);
            }
        }

        /// <summary>
        /// As above with no invoice group; a production group that is given is locked after all
        /// the others.
        /// </summary>
        private void LockOrderTransactionAndAllProductionGroups(OrderTransaction orderTransaction, Structure structure, Group pg, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            // The cast makes this call bind to the invoice-group overload instead of back to this
            // method.
            LockOrderTransactionAndAllProductionGroups(orderTransaction, structure, (InvoiceGroup)null, entityLocks, ref lockSuccessful);
            // The extra group is locked only when everything before it succeeded. If it was
            // already locked as part of a structure, AddEntityLock finds that lock and adds
            // nothing.
            if (lockSuccessful && pg != null)
            {
                var pgNameString = string.Format("{0} - {1} #{2}", Resource.Structure_ProductionGroup_DisplayName, Resource.ReferencePropertyName, pg.Reference);
                AddEntityLock(pg, pgNameString, entityLocks, ref lockSuccessful);
            }
        }

        /// <summary>
        /// A feature lock counts only if it is returned and is an edit lock. Otherwise the flag is
        /// cleared and nothing is added to the list.
        /// </summary>
        private void LockProductionSortFeature(Guid projectId, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            var fl = FeatureLockHelper.LockFeature(FeatureLockHelper.Feature.Production, projectId);
            if (fl != null && fl.IsEditLock)
                entityLocks.Add(fl);
            else
                lockSuccessful = false;
        }

        /// <summary>
        /// A null structure is a no-op. On the first group that fails, the loop stops, and the
        /// locks already added stay in the list.
        /// </summary>
        private void LockAllProductionGroupsInStructure(Structure structure, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            if (structure == null)
                return;
            foreach (var structureProductionGroup in structure.ProductionGroups)
            {
                var pdNameString = string.Format("{0} - {1} #{2}", Resource.Structure_ProductionGroup_DisplayName, Resource.ReferencePropertyName, structureProductionGroup.Reference);
                AddEntityLock(structureProductionGroup, pdNameString, entityLocks, ref lockSuccessful);
                if (!lockSuccessful)
                    return;
            }
        }

        /// <summary>
        /// Requests an exclusive write lock for the entity under the current shell id and records
        /// the result in the list. The flag is cleared when the recorded lock is not an edit lock.
        /// </summary>
        private void AddEntityLock(BaseEntity entity, string lockReference, List<EntityLock> entityLocks, ref bool lockSuccessful)
        {
            if (entityLocks == null)
                entityLocks = new List<EntityLock>();
            // Uses the shell id as text, or an empty string when there is no current shell id.
            var userIdCouldSendStrings = string.Empty;
            if (_currentShellId != null)
                userIdCouldSendStrings = _currentShellId.Value.ToString();
            // When a lock is already found for this entity and id, the method returns without
            // adding it or touching the flag, so that entity counts as locked.
            var lockStatus = LockHelper.FindEntityLock(entity.Id, userIdCouldSendStrings);
            if (lockStatus != null)
                return;
            // At this point lockStatus is null, so the branch below reduces to this: if the first
            // attempt is not an edit lock, try once more; otherwise keep the first result.
            var lock1 = LockHelper.LockEntity(entity.Id, userIdCouldSendStrings, entity.GetType(), (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock, lockReference);
            // Sometimes lock doesn't return anything on the first call, so if that happens just call it again.
            if (lockStatus == null && !lock1.IsEditLock)
                lockStatus = LockHelper.LockEntity(entity.Id, userIdCouldSendStrings, entity.GetType(), (int)EntityLockHelper.EntityLockOperations.ExclusiveWriteLock, lockReference);
            else if (lockStatus == null)
                lockStatus = lock1;
            // The second attempt's result is added even when it is not an edit lock, so the caller
            // can see every lock that was requested.
            entityLocks.Add(lockStatus);
            if (!lockStatus.IsEditLock)
                lockSuccessful = false;
        }

        #endregion Lock Items

        #region Send To Sort

        /// <summary>
        /// Returns the Id of the first scheme whose Value equals schemeName exactly
        /// (case-sensitive). The candidate list comes from the facility's schemes, filtered by the
        /// include options in the send-to-sort settings. It returns null for a blank name, a
        /// missing provider or no match.
        /// </summary>
        private Guid? FindSortSchemeIdFromSortProvider(string schemeName)
        {
            if (string.IsNullOrWhiteSpace(schemeName) || _sortProvider == null)
                return null;
            var sortScheme = _sortProvider
                    .GetSortSchemes(_currentFacilityId, _sendToSortCommandConfigSettings.IncludeSchemesOption, _sendToSortCommandConfigSettings.IncludeMultiSchemesOption)
                    .FirstOrDefault(scheme => scheme.Value == schemeName);
            if (sortScheme != null)
                return sortScheme.Id;
            return null;
        }

        /// <summary>
        /// Searches only the sort files inside the named scheme at the current facility. It returns
        /// null if either name is blank, the provider is missing or no file's Value matches.
        /// </summary>
        private Guid? FindSingleSortFileIdFromSortProvider(string schemeName, string singleSortName)
        {
            if (string.IsNullOrWhiteSpace(schemeName) || string.IsNullOrWhiteSpace(singleSortName) || _sortProvider == null)
                return null;
            var singleSortFile = _sortProvider
                .GetSortFilesInScheme(_currentFacilityId, schemeName)
                .FirstOrDefault(file => file.Value == singleSortName);
            if (singleSortFile != null)
                return singleSortFile.Id;
            return null;
        }
        
        /// <summary>
        /// Matches the device name against the facility's production workstations and returns the
        /// first match's Id, or null.
        /// </summary>
        private Guid? FindOutputDeviceIdFromSortProvider(string outputDeviceName)
        {
            if (string.IsNullOrWhiteSpace(outputDeviceName) || _sortProvider == null)
                return null;
            var outputWorkstation = _sortProvider
                .GetProductionWorkstations(_currentFacilityId)
                .FirstOrDefault(device => device.Value == outputDeviceName);
            if (outputWorkstation != null)
                return outputWorkstation.Id;
            return null;
        }

        /// <summary>
        /// Makes two provider calls: first it finds the combining group by name, then it fetches
        /// its details by Id. If no group matches, the details call is skipped and null is
        /// returned.
        /// </summary>
        private CombiningGroupSettings FindCombiningGroupDetailsFromSortProvider(string combiningGroupName)
        {
            if (string.IsNullOrWhiteSpace(combiningGroupName) || _sortProvider == null)
                return null;
            var cgs = _sortProvider
                .GetCombiningGroups(_currentFacilityId)
                .FirstOrDefault(group => group.Value == combiningGroupName);
            if (cgs != null)
                return _sortProvider.GetCombiningGroupDetails(cgs.Id);
            return null;
        }

        /// <summary>
        /// Example: a structure item needs 5, and a production group already holds 3 of it. With
        /// the flag set, the item is returned with 2; without it, with 5.
        /// </summary>
        private Dictionary<Guid, int> GetItemsForEntitySort(BaseEntity container, bool onlyIncludeItemsNotInProductionGroups)
        {
            var structure = GetContainerStructure(container);
            var itemQuantities = GetContainerItemsAndQuantities(container);
            if (onlyIncludeItemsNotInProductionGroups)
                return RemoveItemsAlreadyInProductionGroups(structure, itemQuantities);
            else
                return itemQuantities;
        }

        /// <summary>
        /// Changes the passed dictionary in place, then copies only positive entries into a new
        /// one. Items in groups but not in the map are ignored. Example: A=5, with groups holding 3
        /// and 2, drops to 0 and is left out. The structure is used without a null check.
        /// </summary>
        private static Dictionary<Guid, int> RemoveItemsAlreadyInProductionGroups(Structure structure, Dictionary<Guid, int> itemQuantities)
        {
            foreach (var pg in structure.ProductionGroups)
            {
                foreach (GroupItem groupItem in pg.GroupItems)
                {
                    if (itemQuantities.ContainsKey(groupItem.ItemId))
                        itemQuantities[groupItem.ItemId] -= groupItem.Quantity;
                }
            }
            var newItemQuantities = new Dictionary<Guid, int>();
            foreach (var iq in itemQuantities)
            {
                if (iq.Value > 0)
                    newItemQuantities.Add(iq.Key, iq.Value);
            }
            return newItemQuantities;
        }

        /// <summary>
        /// Banding packs and structure delivery groups are counted from their group items.
        /// Structures and sets use their manager's GetItems, and a single item is taken on its own.
        /// Any other entity yields an empty map. Only component items and items of type PC or
        /// VariablePieceBase are kept, with TotalQuantity cast to int, so any fraction is dropped.
        /// Dictionary.Add throws if an item id appears twice.
        /// </summary>
        private static Dictionary<Guid, int> GetContainerItemsAndQuantities(BaseEntity container)
        {
            var structure = container as Structure;
            var set = container as Set;
            var sdg = container as StructureDeliveryGroup;
            var bp = container as BandingPack;
            var item = container as Item;
            var repItems = new List<Item>();
            if (bp != null)
                return GetGroupItemsAndQuantities(bp);
            else if (sdg != null)
                return GetGroupItemsAndQuantities(sdg);
            else if (structure != null)
                repItems = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(container).ToList();
            else if (set != null)
                repItems = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>().GetItems(set).ToList();
            else if (item != null)
                repItems.Add(item);
            var newItemQuantities = new Dictionary<Guid, int>();
            foreach (var ri in repItems)
            {
                if (ri is ComponentItem || ri.ItemType == ItemAndPieceType.PC || ri.ItemType == ItemAndPieceType.VariablePieceBase)
                    newItemQuantities.Add(ri.Id, (int)ri.TotalQuantity);
            }
            return newItemQuantities;
        }

        /// <summary>
        /// Invoice and project groups yield an empty map. Nested banding packs are walked
        /// recursively, and only ids that load as ComponentItem are kept. Quantities are summed per
        /// item: 2 held directly plus 3 inside a nested pack gives 5.
        /// </summary>
        private static Dictionary<Guid, int> GetGroupItemsAndQuantities(Group group)
        {
            var newItemQuantities = new Dictionary<Guid, int>();
            if (group is InvoiceGroup || group is ProjectGroup)
                return newItemQuantities;
            var itemManagerBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
            foreach (var gi in group.GroupItems)
            {
                var cgi = gi as BandingPack;
                if (cgi != null)
                {
                    foreach (var rItem in GetGroupItemsAndQuantities(cgi))
                    {
                        // Get component items
                        var pItem = itemManagerBC.Get(rItem.Key);
                        if (pItem != null && pItem is ComponentItem)
                        {
                            // Add or update items with pieces to the list along with their required quantity
                            if (newItemQuantities.ContainsKey(rItem.Key))
                                newItemQuantities[pItem.Id] += rItem.Value;
                            else
                                newItemQuantities.Add(rItem.Key, rItem.Value);
                        }
                    }
                }
                else
                {
                    var bgi = gi as GroupItem;
                    if (bgi != null)
                    {
                        var pItem = itemManagerBC.Get(bgi.ItemId);
                        if (pItem != null && pItem is ComponentItem)
                        {
                            if (newItemQuantities.ContainsKey(bgi.ItemId))
                                newItemQuantities[pItem.Id] += bgi.Quantity;
                            else
                                newItemQuantities.Add(bgi.ItemId, bgi.Quantity);
                        }
                    }
                }
            }
            return newItemQuantities;
        }

        /// <summary>
        /// Tried in this order: the structure itself, a set's or item's StructureId, or the
        /// containing structure of a StructureGroup or BandingPack. Anything else returns null.
        /// </summary>
        private static Structure GetContainerStructure(BaseEntity container)
        {
            var st = container as Structure;
            if (st != null)
                return st;

            var se = container as Set;
            var structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            if (se != null)
                return structureManagerBC.Get(se.StructureId);

            var it = container as Item;
            if (it != null)
                return structureManagerBC.Get(it.StructureId);

            var gr = container as Group;
            if (gr != null && (gr is StructureGroup || gr is BandingPack))
                return ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetStructureContainingGroup(gr);

            return null;
        }

        #endregion Send To Sort

        #region Data Context Part Processing

        /// <summary>
        /// Accepts a plain id such as "42" or a pair such as "(42,Group)". For the pair, the
        /// brackets become spaces, so "42" parses and Group becomes the object type. Parts after
        /// the second comma are ignored. An unknown type name makes Enum.Parse throw, and the type
        /// is set even when the id does not parse. Non-Id value types return null.
        /// </summary>
        private static long? GetAndValidateContextId(DataContextPart dcPart, out CommonBusinessObjectType? objectType)
        {
            objectType = null;
            if (dcPart.ValueType == DataContextValueType.Id)
            {
                // Validate context Id.
                long contextId;
                var contextIdString = dcPart.ContextValue;
                if (contextIdString.Contains(","))
                {
                    var strArray = contextIdString.Split(',');
                    contextIdString = strArray[0].Replace('(', ' ');
                    var ot = strArray[1].Replace(')', ' ');
                    if (!string.IsNullOrWhiteSpace(ot))
                        objectType = (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), ot);
                }
                if (long.TryParse(contextIdString, out contextId))
                {
                    return contextId;
                }
            }
            return null;
        }

        /// <summary>
        /// Only ModelNumbers and InvoiceGroups contexts apply, and any object type other than none,
        /// Unknown or Group returns null.
        /// </summary>
        private OrderTransaction GetOrderTransactionFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart == null ||
                (dcPart.ContextType != DataContextType.ModelNumbers
                && dcPart.ContextType != DataContextType.InvoiceGroups))
                return null;
            CommonBusinessObjectType? objectType;
            var contextId = GetAndValidateContextId(dcPart, out objectType);
            if (objectType != null && objectType != CommonBusinessObjectType.Unknown && objectType != CommonBusinessObjectType.Group)
                return null;
            if (contextId == null)
                return null;
            //use group id from context id to get ot
            if (objectType == CommonBusinessObjectType.Group)
            {
                // With a Group object type, the context id is an invoice group's database id. It
                // is replaced by the database id of that group's order transaction.
                var otAndDbId = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>().GetOtDatabaseIdOfGroup(contextId.Value, GroupType.InvoiceGroup);
                contextId = otAndDbId.Value;
            }
            // The entity cache is checked first. On a miss, the transaction is loaded by database
            // id with an empty Guid.
            var orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().FirstOrDefault(et => et.DatabaseId == contextId);
            if (orderTransaction == null)
                orderTransaction = ManagerBCMapper.Instance
                    .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                    .Get(Guid.Empty, contextId);
            return orderTransaction;
        }

        /// <summary>
        /// The context id is a structure's database id. The cache is searched first; on a miss, the
        /// owning order transaction is looked up and loaded, and the structure is taken from its
        /// Structures. First throws if that transaction has no structure with this database id.
        /// </summary>
        private Structure GetStructureFromDataContextPart(DataContextPart dcPart)
        {
            if (dcPart == null || dcPart.ContextType != DataContextType.Structure)
                return null;
            CommonBusinessObjectType? objectType;
            var contextId = GetAndValidateContextId(dcPart, out objectType);
            if (objectType != null && objectType != CommonBusinessObjectType.Structure)
                return null;
            if (contextId == null)
                return null;
            var structure = EntityCacheFactory.Instance.GetCache<Structure>().FirstOrDefault(et => et.DatabaseId == contextId);
            if (structure == null)
            {
                var otId = OrderTransactionManagerBC.GetOrderTransactionIdByEntity(contextId.Value, typeof(Structure).Name);
                if (otId != null)
                    structure = ManagerBCMapper.Instance
                        .GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                        .Get(otId.Value.Key, otId.Value.Value)
                        .Structures.First(st => st.DatabaseId == contextId);
            }
            return structure;
        }

        #endregion

    }
}
