/*
 * Synchronises a structure's delivery, production and banding-pack groups with the groups of an
 * imported framing model, and can also fill a single delivery group with all given items.
 * UpdateGroups matches each model group to a management group by name, creating one when none
 * matches. UpdateGroupItems then runs a fixed sequence: it drops entries whose item or package is
 * gone, adds or updates item entries with quantities capped by what other groups already hold,
 * adds or orders package entries, and rebuilds item order. The keep list of group items is shared
 * by reference across that sequence and decides which item entries survive the final reorder.
 * AutoPopulateDeliveryGroup works on its own, honours another user's soft lock and saves the group
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Services;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.UI.Controls;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// A management group's GroupItems mixes GroupItem, GroupPackage and BandingPack entries, so
    /// most methods here filter it with OfType before working on one kind.
    /// </summary>
    public class GroupCreatorUpdater : IGroupCreatorUpdater
    {
        /// <summary>
        /// Only used to get the home facility when looking up active tracking point definitions for
        /// a production group.
        /// </summary>
        private readonly IFacilityManagerBC _facilityManagerBC;
        private readonly IGroupManagerBC _groupManagerBC;
        /// <summary>
        /// Supplies tracking point definitions by level and reads or creates parent-child tracking
        /// point links.
        /// </summary>
        private readonly ITrackingPointManagerBC _trackingPointManagerBC;

        public GroupCreatorUpdater(IGroupManagerBC groupManagerBC, IFacilityManagerBC facilityManagerBC, ITrackingPointManagerBC trackingPointManagerBC)
        {
            _groupManagerBC = groupManagerBC;
            _facilityManagerBC = facilityManagerBC;
            _trackingPointManagerBC = trackingPointManagerBC;
        }

        /// <summary>
        /// Fills the structure's delivery group with every given non-service item, the structure's
        /// packages and its banding packs, then saves the group. It uses the only delivery group,
        /// or the first one when autoPopulateFirstGroup is set. Nothing happens when there are no
        /// delivery groups, when the given items are all TransactionService and there are no
        /// banding packs, or when another user holds the group's lock.
        /// </summary>
        public void AutoPopulateDeliveryGroup(Structure structure, IEnumerable<Item> itemsToAddToGroup, bool autoPopulateFirstGroup = false)
        {
            if (structure.DeliveryGroups.Count() == 1 || (autoPopulateFirstGroup && structure.DeliveryGroups.Any()))
            {
                var deliverGroup = structure.DeliveryGroups.First();
                if(deliverGroup != null)
                {
                    // Service items are never placed in the group, so a batch of only services
                    // with no banding packs needs no update or save.
                    if (itemsToAddToGroup.Any(item =>! (item is TransactionService)) || structure.BandingPackCollection.Any())
                    {
                        // A lock held by another user aborts the whole update with a warning. No
                        // lock, or a lock owned by the current user, lets the update go ahead.
                        var deliveryLock = LockHelper.GetEntityLock(new List<Guid> { deliverGroup.Id });
                        if (deliveryLock != null && deliveryLock.IsLocked && !deliveryLock.IsLockOwnerCurrentUser)
                        {
                            var msg = string.Format(Resource.StructureDeliveryGroup_IsLocked, deliveryLock.LockOwnerLoginName, deliverGroup.Reference);
                            MessageBoxEx.ShowWarningMessage(Resource.StructureDeliveryGroup_IsLockedTitle,
                                msg,MessageBoxEx.MessageBoxExButton.OK);
                            return;
                        }

                        // Working list of packages still to be added; packages already in the
                        // group are taken off it in the next loop.
                        var packages = structure.GetSets().OfType<Package>().ToList();

                        var packagedItemIds = new List<Guid>();
                        // Iterates over a copy so stale package entries can be removed from
                        // GroupItems inside the loop.
                        var groupPackages = deliverGroup.GroupItems.OfType<GroupPackage>().ToList();
                        foreach (var gPackage in groupPackages)
                        {
                            var package = packages.FirstOrDefault(x => x.Id == gPackage.SetsId);
                            if(package == null)
                            {
                                // An entry whose package no longer exists on the structure is
                                // dropped.
                                deliverGroup.GroupItems.Remove(gPackage);
                                continue;
                            }
                            // Items inside a package that is already in the group are recorded, so
                            // they are not also added as loose group items.
                            packagedItemIds.AddRange(package.Items.Select(item => item.Id));
                            packages.Remove(package);
                        }

                        //Add any banding packs to group items.
                        foreach (var bandingPack in structure.BandingPackCollection)
                        {
                            // Banding packs move from the structure into the delivery group and
                            // are re-parented to it. The structure's collection is then emptied,
                            // so each pack is held in one place only.
                            deliverGroup.GroupItems.Add(bandingPack);
                            bandingPack.ContainerId = deliverGroup.Id;
                        }

                        structure.BandingPackCollection.Clear();

                        foreach (var package in packages)
                        {
                            // Each package not yet in the group gets a new entry with order 0, and
                            // its items are excluded from the loose items added below.
                            var groupPackage = GroupPackageBC.CreateGroupPackage(deliverGroup, package.Id, package.DatabaseId, 0);
                            deliverGroup.GroupItems.Add(groupPackage);
                            packagedItemIds.AddRange(package.Items.Select(item => item.Id));
                        }

                        // Each remaining item either gets a new entry for its full TotalQuantity
                        // or has its existing entries adjusted so that they add up to it.
                        foreach (var item in itemsToAddToGroup.Where(item => !packagedItemIds.Contains(item.Id) && !(item is TransactionService)))
                        {
                            // This is a lazy query, so each use below re-reads the current
                            // GroupItems.
                            var deliveryGroupItems = deliverGroup.GroupItems.OfType<GroupItem>().Where(gi => gi.ItemId == item.Id);
                            if (!deliveryGroupItems.Any())
                            {
                                var groupItem =
                                    GroupItemBC.CreateGroupItem(deliverGroup, Guid.NewGuid(), item.Id,
                                        (int)item.TotalQuantity, null, item.DatabaseId);
                                // Packaged parts are owned as Set entries; every other item type
                                // is owned as Item.
                                groupItem.OwnerType = item.ItemType == ItemAndPieceType.PackagedPart ? LormeNix.ProjectManagement.BusinessEntities.TransactionGroupItemOwnerType.Set : LormeNix.ProjectManagement.BusinessEntities.TransactionGroupItemOwnerType.Item;
                                deliverGroup.GroupItems.Add(groupItem);
                            }
                            else if (deliveryGroupItems.Count() == 1 && deliveryGroupItems.Any(gi => item.TotalQuantity != gi.Quantity))
                            {
                                // A single existing entry is simply set to the item's
                                // TotalQuantity.
                                deliveryGroupItems.Single(gi => gi.ItemId == item.Id).Quantity = (int)item.TotalQuantity;
                            }
                            //Incase we have multiple group items we want to balance it out so the total quantity equals the items total quantity.
                            else if (deliveryGroupItems.Count() > 1)
                            {
                                if (deliveryGroupItems.Sum(gi => gi.Quantity) != item.TotalQuantity)
                                {
                                    // All of the difference goes onto the first entry. For
                                    // TotalQuantity 10 and entries of 3 and 4, the difference is
                                    // 3, so the entries become 6 and 4.
                                    var QuantityDiff = (decimal)item.TotalQuantity - deliveryGroupItems.Sum(gi => gi.Quantity);
                                    deliveryGroupItems.First().Quantity = (int)QuantityDiff + deliveryGroupItems.First().Quantity;
                                }
                            }
                        }

                        // Removes item entries whose item is no longer on the structure. It checks
                        // against the full structure item list, not just itemsToAddToGroup.
                        DeleteOldGroupItems(ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(structure).ToList(), deliverGroup);

                        bool recheck;
                        bool childFramingModelChecked;
                        // Persists the group under its own parent and container, with an empty
                        // history list.
                        _groupManagerBC.SaveStructureGroup(deliverGroup, null, deliverGroup.ParentId, deliverGroup.GroupContainerDbId, null,
                            new List<HistoryRecord>(), out recheck, out childFramingModelChecked);
                    }
                }
            }
        }

        /// <summary>
        /// Brings the management groups of one kind in line with the framing model's groups. For
        /// each model group, it finds the management group with a matching name or creates one,
        /// synchronises that group's items and packages, and then applies the follow-up for its
        /// group type. Only management groups that have a model counterpart are created or
        /// synchronised here.
        /// </summary>
        public void UpdateGroups<T>(Structure structure, IEnumerable<T> managementGroups, GroupType groupType, IFramingModel simplifiedFramingModel, bool processBundle = false) where T : Group
        {
            //Logic for process bundle
            IEnumerable<IGroup> modelGroups = null;
            if (processBundle)
            {
                // Bundle mode builds one model group per stacking bundle name instead of using the
                // model's delivery or production subgroups.
                modelGroups = GetWallGroupsByBundleName(simplifiedFramingModel);
            }
            else
            {
                // Any groupType other than Delivery reads the production subgroups.
                modelGroups = groupType == GroupType.Delivery ? simplifiedFramingModel.DeliveryGroup.Subgroups : simplifiedFramingModel.ProductionGroup.Subgroups;
            }
            
            // Loaded once and shared by every group update in the loop.
            var allItems = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetItems(structure).ToList();
            var allPackages = structure.GetSets().OfType<Package>().ToList();
            var transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);            
            // The project is reached through the structure's transaction and supplies the facility
            // used for user defined values.
            var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(transaction.ProjectId, transaction.ProjectDbId);
            
            var userDefinedManagerBc = ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>();
            foreach (var modelGroup in modelGroups)
            {
                // A match is updated in place; when there is none, a new import group named after
                // the model group is created.
                var managementGroup = (Group)managementGroups.FirstOrDefault(g => DoGroupsMatch(modelGroup, g));
                //create if update group is null
                var isNewGroup = managementGroup == null;
                if (isNewGroup)
                {                    
                    managementGroup = _groupManagerBC.CreateModelImportGroup(structure, groupType, modelGroup.Name);
                }

                // isNewGroup stops tracking point linking for item entries of a group created in
                // this pass.
                UpdateGroupItems(allItems, allPackages, modelGroup, managementGroup, managementGroups, simplifiedFramingModel.CombineTrusses, simplifiedFramingModel.RetainSelectedOrder, isNewGroup);

                // Without a production sort provider, the model's cutting scheme id is copied onto
                // the production group.
                if (groupType == GroupType.Production && !ProductionService.HasProductionSortProvider())
                {
                    (managementGroup as StructureProductionGroup).CuttingSortsId = modelGroup.CuttingSchemeID;
                }


                //should only be Banding
                if (groupType == GroupType.Delivery)
                {
                    // Delivery subgroups without an ApplicationSelectionID become banding packs
                    // inside this delivery group. Subgroups that have one are packages, which
                    // UpdateGroupItems handles.
                    if (modelGroup.Subgroups.Any())
                    {
                        foreach (var modelBandingSubGroup in modelGroup.Subgroups.Where(x => !x.ApplicationSelectionID.HasValue))
                        {
                            var managementSubGroup =
                                managementGroup.GroupItems.OfType<BandingPack>().FirstOrDefault(g => DoGroupsMatch(modelBandingSubGroup, g));
                            if (managementSubGroup == null)
                            {
                                // A missing banding pack is created under the delivery group.
                                managementSubGroup = _groupManagerBC.CreateModelImportGroup(structure, GroupType.BandingPack, modelBandingSubGroup.Name, managementGroup);
                            }
                            // Quantities for the banding pack are capped against the given
                            // management groups. This counts the parent delivery group's entries,
                            // already updated above, and its other banding packs.
                            UpdateGroupItems(allItems, allPackages, modelBandingSubGroup, managementSubGroup, managementGroups, simplifiedFramingModel.CombineTrusses, simplifiedFramingModel.RetainSelectedOrder, isNewGroup);
                        }
                    }
                }
                else if (groupType == GroupType.BandingPack && structure.DeliveryGroupsCollection.Count > 0)
                {
                    // For banding-pack imports, every item held in a structure banding pack loses
                    // its first entry in each delivery group. This runs again for every model
                    // group.
                    foreach (var banding in structure.BandingPackCollection.SelectMany(x => x.GroupItems.Cast<GroupItem>()))
                    {
                        foreach (var deliveryGroup in structure.DeliveryGroupsCollection)
                        {
                            var match = deliveryGroup.GroupItems.OfType<GroupItem>().FirstOrDefault(x => x.ItemId == banding.ItemId);
                            if (match != null)
                            {
                                deliveryGroup.GroupItems.Remove(match);
                            }
                        }
                    }   
                }
                
                // Banding packs get no user defined values.
                if (groupType != GroupType.BandingPack)
                {
                    _groupManagerBC.AddUserDefinedValues(managementGroup, project.Facility);
                }
            }
        }    

        /// <summary>
        /// The order of steps matters. Deletions come first, so the keep lists hold only surviving
        /// entries. ReorderGroupItems comes last because it rebuilds the item entries from
        /// groupItemsToKeep, which AddNewAndUpdateExistingGroupItems changes in place.
        /// </summary>
        private void UpdateGroupItems<T>(List<Item> allItems, List<Package> allPackages, IGroup modelGroup, Group managementGroup, IEnumerable<T> managementGroups, bool combineTrusses, bool retainSelectedOrder, bool isNewGroup)
            where T : Group
        {
            var groupItemsToKeep = DeleteOldGroupItems(allItems, managementGroup);
            var groupPackagesToKeep = DeleteOldGroupPackages(allPackages, modelGroup, managementGroup);
            AddNewAndUpdateExistingGroupItems(allItems, modelGroup, managementGroup, groupItemsToKeep, managementGroups, combineTrusses, retainSelectedOrder, isNewGroup);
            AddNewAndUpdateExistingGroupPackages(allPackages, modelGroup, managementGroup, groupPackagesToKeep, managementGroups);
            ReorderGroupItems(managementGroup, groupItemsToKeep);
        }
        
        /// <summary>
        /// Removes management groups that match no model group and hold no entries. The filter is
        /// materialised with ToList first, so the collection is not changed while it is being
        /// enumerated.
        /// </summary>
        private void PurgeEmptyManagementGroups<T>(OrderedEntityCollection<T> managementGroups, IEnumerable<IGroup> modelGroups)
            where T : Group
        {
            foreach (var group in managementGroups.Where(g => !modelGroups.Any(m => DoGroupsMatch(m, g)) && g.GroupItems.Count == 0).ToList())
            {
                managementGroups.Remove(group);
            }
        }

        /// <summary>
        /// Removes GroupItem entries whose item is missing from allItems and returns the rest.
        /// Entries of other kinds are not touched.
        /// </summary>
        private List<GroupItem> DeleteOldGroupItems(List<Item> allItems, Group managementGroup)
        {
            IList<GroupItem> groupItemsToDelete = new List<GroupItem>();
            var groupItemsToKeep = new List<GroupItem>();
            foreach (var groupItem in managementGroup.GroupItems.OfType<GroupItem>())
            {
                if (allItems.FirstOrDefault(i => i.Id == groupItem.ItemId) == null)
                {
                    groupItemsToDelete.Add(groupItem);
                }
                if (!groupItemsToDelete.Contains(groupItem))
                {
                    groupItemsToKeep.Add(groupItem);
                }
            }
                
            // Removal runs after the scan so GroupItems is not modified while it is being
            // enumerated.
            foreach (var item in groupItemsToDelete)
            {
                managementGroup.GroupItems.Remove(item);
            }
            return groupItemsToKeep;
        }

        /// <summary>
        /// Works like DeleteOldGroupItems, but for GroupPackage entries matched by SetsId against
        /// the package ids.
        /// </summary>
        private IList<GroupPackage> DeleteOldGroupPackages(List<Package> allPackages, IGroup modelGroup, Group managementGroup)
        {
            IList<GroupPackage> groupPackagesToDelete = new List<GroupPackage>();
            IList<GroupPackage> groupPackagesToKeep = new List<GroupPackage>();
            foreach (var groupPackage in managementGroup.GroupItems.OfType<GroupPackage>())
            {
                if (allPackages.FirstOrDefault(i => i.Id == groupPackage.SetsId) == null)
                {
                    groupPackagesToDelete.Add(groupPackage);
                }
                if (!groupPackagesToDelete.Contains(groupPackage))
                {
                    groupPackagesToKeep.Add(groupPackage);
                }
            }
                
            foreach (var item in groupPackagesToDelete)
            {
                managementGroup.GroupItems.Remove(item);
            }

            return groupPackagesToKeep;
        }

        /// <summary>
        /// Rebuilds the model-driven item entries of one group. Entries for items with framing
        /// model references are taken out of groupItemsToKeep and return only when a model entity
        /// still points to the item, reusing an existing entry where possible. Entries for items
        /// without framing model references stay kept. The returned list is the same object that
        /// was passed in.
        /// </summary>
        private IList<GroupItem> AddNewAndUpdateExistingGroupItems<T>(List<Item> allItems, IGroup modelGroup, Group managementGroup, List<GroupItem> groupItemsToKeep, IEnumerable<T> managementGroups, bool combineTrusses, bool retainSelectedOrder, bool isNewGroup)
            where T : Group
        {
            // The model entities collapsed into (entity, quantity) pairs; see GetEntityItems.
            var entityItems = GetEntityItems(modelGroup.EntityItems, combineTrusses, retainSelectedOrder);
            var itemsIdToRetainedGrpItems = new Dictionary<Guid, IList<GroupItem>>();
            IList<Guid> itemIds = new List<Guid>();
            //Save the groupIdItems that needs to be retained before any is deleted.
            foreach (var entityItem in modelGroup.EntityItems)
            {
                // Retained entries are captured for each distinct matched item before the keep
                // list is pruned below.
                var item = allItems.FirstOrDefault(i => DoGroupItemsMatch(entityItem, i));
                if (item != null && !itemIds.Contains(item.Id))
                {
                    itemIds.Add(item.Id);
                    //gets the groupitems for that item that needs to be retained else returns null
                    var retainedGrpItems = groupItemsToKeep.Where(i => i.ItemId == item.Id).ToList();
                    // ToList never yields null, so an item with no existing entries maps to an
                    // empty list.
                    itemsIdToRetainedGrpItems.Add(item.Id, retainedGrpItems);
                }
            }
            
            //Delete groupItems that they are not going to be used - the itemslist(allItems) that were process in DFM doesn't have these items.
            foreach (var item in allItems.Where(item => item.FramingModelReferences.Any()))
            {
                // After this, only entries for items unknown to the model remain. Model-linked
                // entries survive only if the next loop re-adds them, because ReorderGroupItems
                // drops everything that is not in the keep list.
                groupItemsToKeep.RemoveAll(i => i.ItemId == item.Id);
            }
            
            var itemOrder = 0;
            foreach (var entity in entityItems)
            {
                var item = allItems.FirstOrDefault(i => DoGroupItemsMatch(entity.Key, i));                
                if (item != null)
                {
                    //figures out if there is another group that already points to this group item
                    var quantity = CorrectGroupItemQuantity(entity.Value, modelGroup, managementGroup, item, managementGroups);
                    // The key is always present, because entityItems come from the same
                    // EntityItems that were scanned above.
                    var activeGrpItems = itemsIdToRetainedGrpItems[item.Id];

                    if (quantity > 0)
                    {
                        GroupItem groupItem = null;
                        if (activeGrpItems == null || !activeGrpItems.Any())
                        {
                            // With no retained entry a new one is created. Tracking points are
                            // linked only when an existing production group gains the item.
                            groupItem = GroupItemBC.CreateGroupItem(managementGroup, item.Id, quantity, itemDbId: item.DatabaseId);
                            managementGroup.GroupItems.Add(groupItem);
                            //Create Tracking Points for a new group item (Will process existing / new tps)
                            if (managementGroup.GroupType == GroupType.Production && !isNewGroup)
                            {
                                var currentFacility = _facilityManagerBC.GetHomeFacility() as Facility;
                                var isTpAdded = false;
                                foreach (var itemTrackingPoint in item.TrackingPoints)
                                {
                                    var tpDefinition =
                                        ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, Administration.BusinessEntities.TrackingPoints.TrackingPointDefinition>()
                                            .Get(itemTrackingPoint.TrackingPointDefinitionId);
                                    if (tpDefinition != null)
                                    {
                                        // Finds the active group-level definition whose children
                                        // include the item tracking point's definition.
                                        var tpDefinitionParent = _trackingPointManagerBC.GetActiveTrackingPointDefinitionsForLevel(managementGroup.BusinessObjectType,currentFacility).
                                                FirstOrDefault(x => x.Children.Any(y => y.Id == tpDefinition?.Id));
                                        if (tpDefinitionParent != null)
                                        {
                                            //Need to get the parent Id to establish which parent relationship
                                            var parent = managementGroup.TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == tpDefinitionParent.Id);
                                            if (parent != null)
                                            {
                                                // The group's tracking point is added once as a
                                                // parent of the item's tracking point. A completed
                                                // parent also copies its date, completion flag and
                                                // personnel onto the item tracking point.
                                                if (!itemTrackingPoint.ParentTrackingPointDetailIds.Contains((long)parent.DatabaseId))
                                                {
                                                    itemTrackingPoint.ParentTrackingPointDetailIds.Add((long)parent.DatabaseId);
                                                    if (parent.IsCompleted)
                                                    {
                                                        itemTrackingPoint.TrackingPointDate = parent.TrackingPointDate;
                                                        itemTrackingPoint.IsCompleted = parent.IsCompleted;
                                                        itemTrackingPoint.PersonnelId = parent.PersonnelId;
                                                    }
                                                    isTpAdded = true;
                                                }
                                            }

                                        }

                                    }

                                }
                               
                                if (isTpAdded)
                                {
                                    // Links are persisted only when at least one new parent id was
                                    // added.
                                    CreateParentChildTrackingPointRelationships(item);
                                }
                            }

                        }
                        else
                        {
                            //pulls a group item that already exists (because you merged or added stuff to a group after the fact) and then updates it with the model quantity
                            groupItem = activeGrpItems.First();
                            // A reused entry takes the model count directly. Each reuse consumes
                            // one retained entry, so repeated entities for the same item map to
                            // successive existing entries before new ones are created.
                            groupItem.Quantity = entity.Value;
                            activeGrpItems.Remove(groupItem);
                        }

                        groupItem.ModelEntitiesId = entity.Key.ID;
                        // ItemOrder follows the order of entityItems and drives the final reorder.
                        groupItem.ItemOrder = itemOrder++;
                        groupItemsToKeep.Add(groupItem);
                    }
                }
            }
            return groupItemsToKeep;
        }

        /// <summary>
        /// A model truss supplies its ModelQuantity. Any other entity, or a truss without Truss
        /// data, counts as 1.
        /// </summary>
        private int GetEntityItemQuantity(LormeNix.FabricatedItems.IEntityItem entityItem)
        {
            var truss = entityItem as IModelTruss;
            if (truss != null)
            {
                return truss.Truss?.ModelQuantity ?? 1;
                
            }
            return 1;
        }

        /// <summary>
        /// Pairs each entity with a quantity. Without combineTrusses, each entity keeps its own
        /// quantity from GetEntityItemQuantity. With it, later entities with the same Name
        /// (case-sensitive) are folded into the first and each counts once; retainSelectedOrder
        /// limits folding to the run of equal names that directly follows. For names A, A, B, A
        /// this gives A:3, B:1 without retained order, and A:2, B:1, A:1 with it.
        /// </summary>
        private IEnumerable<KeyValuePair<LormeNix.FabricatedItems.IEntityItem, int>> GetEntityItems(IEnumerable<LormeNix.FabricatedItems.IEntityItem> entityItems, bool combineTrusses, bool retainSelectedOrder)
        {
            IList<KeyValuePair<LormeNix.FabricatedItems.IEntityItem, int>> results = new List<KeyValuePair<LormeNix.FabricatedItems.IEntityItem, int>>();
            // The list is copied so merging can remove entries without touching the caller's
            // sequence.
            IList<LormeNix.FabricatedItems.IEntityItem> entityItemsList = new List<LormeNix.FabricatedItems.IEntityItem>(entityItems);
            for (int i = 0; i < entityItemsList.Count; i++)
            {
                var count = 1;
                if (combineTrusses)
                {
                    var name = entityItemsList[i].Name;
                    bool selectorDrawingNeedToBeUpdated = false;
                    for (int k = i + 1; k < entityItemsList.Count; k++)
                    {
                        if (name.Equals(entityItemsList[k].Name) && (!retainSelectedOrder || !selectorDrawingNeedToBeUpdated))
                        {
                            count++;
                            // Removing shifts later entries down, so k steps back to check the
                            // same index again.
                            entityItemsList.RemoveAt(k);
                            k--;
                        }
                        else
                        {
                            selectorDrawingNeedToBeUpdated = true;
                        }
                    }
                }
                else
                {
                    count = GetEntityItemQuantity(entityItemsList[i]);
                }
                results.Add(new KeyValuePair<LormeNix.FabricatedItems.IEntityItem, int>(entityItemsList[i], count));
            }

            return results;
        }
        
        /// <summary>
        /// Adds or orders package entries for model subgroups that carry an ApplicationSelectionID,
        /// matching them to structure packages by case-insensitive name. ItemOrder values start at
        /// the group's entry count at call time, so with three entries the first matched package
        /// gets 3 and the next gets 4. Names with no matching package are skipped.
        /// </summary>
        private IList<GroupPackage> AddNewAndUpdateExistingGroupPackages<T>(List<Package> allPackages, IGroup modelGroup, Group managementGroup, IList<GroupPackage> groupPackagesToKeep, IEnumerable<T> managementGroups)
            where T : Group
        {
            var packagesCount = managementGroup.GroupItems.Count;
            foreach (IGroup modelPackage in modelGroup.Subgroups.Where(x => x.ApplicationSelectionID.HasValue))
            {
                var package = allPackages.FirstOrDefault(i => string.Compare(i.Name, modelPackage.Name, true) == 0);
                if (package != null)
                {
                    var groupPackage = groupPackagesToKeep.FirstOrDefault(i => i.SetsId == package.Id);
                    if (groupPackage == null)
                    {
                        groupPackage = GroupPackageBC.CreateGroupPackage(managementGroup, package.Id, package.DatabaseId, packagesCount);
                        managementGroup.GroupItems.Add(groupPackage);
                        groupPackagesToKeep.Add(groupPackage);
                    }
                    groupPackage.ItemOrder = packagesCount++;
                }
            }

            return groupPackagesToKeep;
        }

        /// <summary>
        /// Caps the model quantity at what remains of the item's TotalQuantity after summing its
        /// entries in all given management groups except the current one. With TotalQuantity 10, 7
        /// held elsewhere and a model count of 5, the result is 3. If 10 or more are held
        /// elsewhere, the result is 0 or negative.
        /// </summary>
        private int CorrectGroupItemQuantity<T>(int groupItemQuantity, IGroup modelGroup,Group managementGroup, Item item, IEnumerable<T> managementGroups)
            where T : Group
        {

            // TotalQuantity is truncated to an int.
            var totalItemQuantity = (int)item.TotalQuantity;
            var allGroupItemQuantities = 0;

            foreach (T baseGroup in managementGroups)
            {
                Group group = baseGroup;
                allGroupItemQuantities += GetGroupItemQuantity(item.Id, group, managementGroup);
            }

            var quantityShortToBeScheduled = totalItemQuantity - allGroupItemQuantities;

            //Handle adjustments to group item quantities such that items are not exceeding the item total quantity
            if (groupItemQuantity > quantityShortToBeScheduled)
            {
                groupItemQuantity = quantityShortToBeScheduled;
            }

            return groupItemQuantity;
        }

        /// <summary>
        /// Sums the item's entries in a group unless the group has the same type and
        /// case-insensitive Reference as excludedGroup. It then recurses into the group's banding
        /// packs, and each pack is checked against the exclusion on its own. As a result, a
        /// delivery group's banding packs still count when the delivery group itself is excluded.
        /// </summary>
        private int GetGroupItemQuantity(Guid itemId, Group group, Group excludedGroup)
        {
            var quantity = 0;
            if (group.GroupType != excludedGroup.GroupType || string.Compare(group.Reference,excludedGroup.Reference,true) != 0)
            {
                quantity = group.GroupItems.OfType<GroupItem>().Where(i => i.ItemId == itemId).Select(gi => gi.Quantity).Sum();
            }
            foreach (var bandingItem in group.GroupItems.OfType<BandingPack>())
            {
                quantity += GetGroupItemQuantity(itemId, bandingItem, excludedGroup);
            }
            return quantity;
        }

        /// <summary>
        /// Removes every GroupItem entry and re-adds only those in groupItemsToKeep, sorted by
        /// ItemOrder. Package and banding pack entries are left in place, and any item entry
        /// missing from the keep list is deleted from the group.
        /// </summary>
        private void ReorderGroupItems(Group managementGroup, IList<GroupItem> groupItemsToKeep)
        {
            IList<GroupItem> allGroupItems = new List<GroupItem>();
            foreach (var groupItem in managementGroup.GroupItems.OfType<GroupItem>())
            {
                allGroupItems.Add(groupItem);
            }
            // Removal runs over a copy so GroupItems is not changed during its own enumeration.
            foreach (var item in allGroupItems)
            {
                managementGroup.GroupItems.Remove(item);
            }
            foreach (var item in groupItemsToKeep.OrderBy(g => g.ItemOrder))
            {
                managementGroup.GroupItems.Add(item);
            }
        }

        /// <summary>
        /// Only the model name is trimmed; Reference is compared as stored, ignoring case.
        /// </summary>
        private bool DoGroupsMatch(IGroup modelGroup,  Group managementGroup)
        {
            return string.Compare(modelGroup.Name.Trim(), managementGroup.Reference, true) == 0;
        }

        /// <summary>
        /// An item matches an entity when any of the item's framing model references carries the
        /// entity's ID.
        /// </summary>
        private bool DoGroupItemsMatch(LormeNix.FabricatedItems.IEntityItem entity, Item item)
        {
            return item.FramingModelReferences.Any(f => f.ModelEntitiesId == entity.ID);
        }

        /// <summary>
        /// For each parent id on each item tracking point, creates the parent-child record unless
        /// the parent's children already include that tracking point. Tracking points without a
        /// DatabaseId are skipped.
        /// </summary>
        private void CreateParentChildTrackingPointRelationships(Item item)
        {
            foreach(var itemTP in item.TrackingPoints)
            {
                foreach (var parentTrackingPointDetailId in itemTP.ParentTrackingPointDetailIds)
                {
                    // Item2 of the returned pair holds the parent's child tracking points.
                    var missingChildTps = _trackingPointManagerBC.GetParentAndChildTrackingPointFromDatabaseId(parentTrackingPointDetailId).Item2;
                    if (itemTP.DatabaseId != null)
                    {
                        if (!missingChildTps.Any(ctp => ctp.DatabaseId == itemTP.DatabaseId))
                        {
                            _trackingPointManagerBC.CreateParentTrackingPointDetails((long)itemTP.DatabaseId, parentTrackingPointDetailId);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds one model group per stacking bundle name from all wood walls, across every
        /// level's groups, that belong to a bundle. Walls are sorted by bundle name, row and
        /// position in row, so each bundle group lists its walls in stacking order.
        /// </summary>
        private IEnumerable<IGroup> GetWallGroupsByBundleName(IFramingModel simplifiedFramingModel)
        {
            var results = new List<IGroup>();

            var bundleItems = simplifiedFramingModel.Levels
                .SelectMany(x => x.Groups)
                .SelectMany(x => x.EntityItems)
                .Where(x => x is IWoodWall && ((x as WoodWall).PanelInStackingBundle != null))
                .OrderBy(x => ((x as WoodWall).PanelInStackingBundle.BundleName))
                .ThenBy(x => ((x as WoodWall).PanelInStackingBundle.BundleRow))
                .ThenBy(x => ((x as WoodWall).PanelInStackingBundle.PositionInBundleRow));

            // Takes the distinct bundle names in sorted order; the bundleItems query runs again
            // for each name.
            foreach (var bundleName in bundleItems.GroupBy(x => (x as WoodWall).PanelInStackingBundle.BundleName).Select(x => x.Key))
            {
                // The group is named after the bundle, and UpdateGroups matches that name against
                // management group References.
                var wallBundle = new LormeNix.Integration.FramingModel.Group()
                {
                    Name = bundleName
                };

                foreach (var item in bundleItems.Where(x => (x as WoodWall).PanelInStackingBundle.BundleName == bundleName))
                {
                    wallBundle.ItemList.Add(item);
                }

                results.Add(wallBundle);
            }              

            return results;
        }
    }
}
