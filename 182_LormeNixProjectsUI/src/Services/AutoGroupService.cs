/*
 * Runs a sort scheme against a selected order transaction or structure and turns its
 * production-group and delivery-group activity results into real groups on that structure.
 * AutoGroup first strips group activities whose numbering is manual, points the shared sort
 * session context at the selected entity, previews the sort, refuses to continue if a group to be
 * replaced is locked, and asks before deleting existing groups. AddAutoGroups then processes the
 * activities and applies each group configuration. It splits oversized production groups into
 * extra groups, trims item quantities repeated across groups, inserts the groups and links
 * tracking points. Deletion always precedes addition, and the order transaction is saved last.
 */
using Prism.Events;
using System;
using LormeNix.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessLogic.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.DataAccess.Integration;
using LormeNix.ProjectManagement.UI.Shared.Services;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Reporting.UI.SelectionAPI;
using LormeNix.SortEngine.API;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Shared;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Holds one sort session context for its whole lifetime, so each AutoGroup call overwrites the
    /// context left by the previous call.
    /// </summary>
    public class AutoGroupService : IAutoGroupService
    {
        /// <summary>
        /// Passed to every group-item tracking point relationship created in AddSortedGroups.
        /// </summary>
        private readonly DefaultTrackingPointMessenger _trackingPointMessenger;
        private ISortAPI _sortAPI;
        private INumberingSystemManagerBC _nsmbc;
        private IGroupManagerBC _gmbc;
        private IItemManagerBC _imbc;
        private IOrderTransactionManagerBC _otmbc;
        /// <summary>
        /// Filled in by AutoGroup before the preview and passed unchanged to ProcessActivities, so
        /// both sort steps see the same entity.
        /// </summary>
        private ISortSessionContext _sortSessionContext;
        private IStructureManagerBC _smbc;
        private LormeNix.Common.BusinessManagers.SystemConfiguration.IApplicationSelectionListItemManagerBC _aslimbc;
        private ITrackingPointManagerBC _tpmbc;
        private ITrackingPointBC _tpbc;
        private IGroupActivityConfigurationManager _groupActivityConfigurationManager;
        /// <summary>
        /// Activity id matched against sort activities and activity result keys to recognise
        /// production-group activities.
        /// </summary>
        private readonly Guid _productionGroupsId = new Guid("0E384BEA-A0C9-4B82-8508-0C4AA50CA560");
        /// <summary>
        /// Activity id matched against sort activities and activity result keys to recognise
        /// delivery-group activities.
        /// </summary>
        private readonly Guid _deliveryGroupsId = new Guid("D312C20A-84AE-480C-9D7D-B47C1318ED69");

        /// <summary>
        /// Only stores the injected dependencies; no call is made until AutoGroup runs.
        /// </summary>
        public AutoGroupService(ISortAPI sortAPI, ISortSessionContext sortSessionContext, IGroupActivityConfigurationManager groupActivityConfigurationManager,
            INumberingSystemManagerBC nsmbc, IGroupManagerBC gmbc, IItemManagerBC imbc, IOrderTransactionManagerBC otmbc, IStructureManagerBC smbc,
            LormeNix.Common.BusinessManagers.SystemConfiguration.IApplicationSelectionListItemManagerBC aslimbc, ITrackingPointManagerBC tpmbc,
            ITrackingPointBC tpbc, DefaultTrackingPointMessenger trackingPointMessenger)
        {
            _sortAPI = sortAPI;
            _sortSessionContext = sortSessionContext;
            _groupActivityConfigurationManager = groupActivityConfigurationManager;
            _gmbc = gmbc;
            _nsmbc = nsmbc;
            _otmbc = otmbc;
            _imbc = imbc;
            _smbc = smbc;
            _aslimbc = aslimbc;
            _tpmbc = tpmbc;
            _tpbc = tpbc;
            _trackingPointMessenger = trackingPointMessenger;
        }

        public void AutoGroup(SortSchemeData sortSchemeData, BaseEntity selectedEntity, OrderTransaction currentOrderTransactionClone, Facility facility, IEventAggregator eventAggregator, Guid shellId)
        {
            try
            {
                // The scheme object itself is edited by CheckRemoveManualNumberSchemeActivity, so
                // the preview and the delete checks below see it without the removed activities.
                var sortScheme = sortSchemeData.SortScheme;
                // Runs before the entity type check, so its error message can appear even when the
                // selected entity is neither an order transaction nor a structure and nothing else
                // happens.
                CheckRemoveManualNumberSchemeActivity(sortScheme, facility);

                LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction currentOrderTransaction = null;
                LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure currentStructure = null;

                if (selectedEntity is LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction || selectedEntity is LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure)
                {
                    if (selectedEntity is LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction)
                    {
                        currentOrderTransaction = currentOrderTransactionClone;
                        // Grouping targets the first structure of the transaction; ElementAt
                        // throws if there is none, and the catch below reports and rethrows that.
                        currentStructure = currentOrderTransaction.Structures.ElementAt(0);
                        // The context identifies the entity by its database id as a string typed
                        // as long, with its entity Id as parent context.
                        _sortSessionContext.ContextType = typeof(OrderTransaction);
                        _sortSessionContext.Id = currentOrderTransaction.DatabaseId.ToString();
                        _sortSessionContext.IdType = typeof(long);
                        _sortSessionContext.ParentContextId = currentOrderTransaction.Id;
                    }
                    else if(selectedEntity is LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure)
                    {
                        currentStructure = (Structure)selectedEntity;
                        currentOrderTransaction = currentOrderTransactionClone;
                        _sortSessionContext.ContextType = typeof(Structure);
                        _sortSessionContext.Id = currentStructure.DatabaseId.ToString();
                        _sortSessionContext.IdType = typeof(long);
                        _sortSessionContext.ParentContextId = currentStructure.Id;
                    }
                                        
                    // Preview results only; the configured activities are applied later in
                    // AddAutoGroups using the same context.
                    IEnumerable<SortResult> results = _sortAPI.ProcessSortSchemePreview(sortScheme, _sortSessionContext);

                    // Key reports production-group activities in the scheme, Value delivery-group
                    // activities; each decides whether that group type is lock-checked, deleted
                    // and confirmed.
                    var existingGroupTypes = CanDeleteProductionAndDeliveryGroups(sortScheme);
                    // A lock on any group that would be deleted aborts the whole run with an
                    // error, before anything is changed.
                    if (CheckGroupEntityLocks(currentStructure, existingGroupTypes.Key, existingGroupTypes.Value))
                    {
                        MessageBoxEx.ShowErrorMessage(Fusion.Resources.Resource.AutoGrouping_GroupLockWarning);
                    }
                    else
                    {
                        bool continueAutoGroup = false;
                        // The user is asked only when existing groups of a type present in the
                        // scheme would be deleted; answering anything but Yes leaves the structure
                        // untouched.
                        if ((existingGroupTypes.Key && currentStructure.ProductionGroups.Any()) || (existingGroupTypes.Value && currentStructure.DeliveryGroups.Any()))
                        {
                            MessageBoxEx.ResultValue result = MessageBoxEx.ShowWarningMessage(Fusion.Resources.Resource.AutoGroup_DeleteGroupWarningMessage);
                            if (result == MessageBoxEx.ResultValue.Yes)
                            {
                                continueAutoGroup = true;
                            }
                        }
                        else
                        {
                            continueAutoGroup = true;
                        }

                        if (currentStructure != null && continueAutoGroup)
                        {
                            // Old groups go first so the new groups do not sit beside the ones
                            // they replace; the clone is then saved through the order transaction
                            // manager.
                            DeleteGroups(sortScheme, currentStructure, existingGroupTypes.Key, existingGroupTypes.Value);
                            AddAutoGroups(results, sortScheme, _sortSessionContext, currentStructure, facility, eventAggregator, shellId);
                            _otmbc.Update(currentOrderTransaction);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is processed, logged as info, shown to the user and then rethrown
                // to the caller.
                ExceptionHelper.Instance.ProcessException(ex);
                SuiteLogger.Instance.WriteInfo(ex.Message);
                MessageBoxEx.ShowErrorMessage(ex.Message);
                throw;
            }
        }

        private void DeleteGroups(SortScheme sortScheme, LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure structure, bool canDeleteProductionGroups, bool canDeleteDeliveryGroups)
        {
            // Walks backwards because RemoveGroup takes the group out of the collection being
            // indexed; going from the end keeps the remaining indices valid.
            if (canDeleteProductionGroups)
            {
                for (int i = structure.ProductionGroups.Count() - 1; i >= 0; i--)
                {
                    StructureProductionGroup productionGroup = structure.ProductionGroups.ElementAt(i);
                    // A group leaves the structure only when DeleteGroup returns no entries;
                    // otherwise it stays in place.
                    if (!(_gmbc.DeleteGroup(structure, productionGroup, Enumerable.Empty<HistoryRecord>(), true).Any()))
                    {
                        StructureManagerBC.RemoveGroup(structure, productionGroup);
                    }
                }
            }

            if (canDeleteDeliveryGroups)
            {
                for (int i = structure.DeliveryGroups.Count() - 1; i >= 0; i--)
                {
                    StructureDeliveryGroup deliveryGroup = structure.DeliveryGroups.ElementAt(i);
                    if (!(_gmbc.DeleteGroup(structure, deliveryGroup, Enumerable.Empty<HistoryRecord>(), false).Any()))
                    {
                        StructureManagerBC.RemoveGroup(structure, deliveryGroup);
                    }
                }
            }
        }

        private bool CheckGroupEntityLocks(Structure structure, bool canDeleteProductionGroups, bool canDeleteDeliveryGroups)
        {
            // Gathers only the group types that will be deleted, so an empty selection or empty
            // collections give false.
            bool result = false;
            List<Group> groupsToCheck = new List<Group>();

            if (canDeleteProductionGroups)
            {
                groupsToCheck.AddRange(structure.ProductionGroups.Cast<Group>().ToList());
            }
            if (canDeleteDeliveryGroups)
            {
                groupsToCheck.AddRange(structure.DeliveryGroups.Cast<Group>().ToList());
            }

            // True as soon as LockHelper returns a lock for any single group id.
            if (groupsToCheck.FirstOrDefault(g => LockHelper.GetEntityLock(new Guid[] { g.Id }) != null) != null)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Looks up, per facility, the numbering method used to generate production and delivery
        /// group references. Where it is Manual, the matching activities are removed from every
        /// sort. Example: production Manual, delivery automatic, so only production activities go
        /// and the message carries one extra line. The message is informational; grouping continues
        /// with the trimmed scheme.
        /// </summary>
        private void CheckRemoveManualNumberSchemeActivity(SortScheme sortScheme, Facility facility)
        {
            bool removeProductionGroupActivities = false;
            bool removeDeliveryGroupActivities = false;

            NumberingMethod productionRef = _nsmbc.GetNumberingSystemUsedForGeneratingReference(facility, CategoryType.ProductionGroup).NumberingMethod;
            NumberingMethod deliveryRef = _nsmbc.GetNumberingSystemUsedForGeneratingReference(facility, CategoryType.DeliveryGroup).NumberingMethod;

            if (productionRef == NumberingMethod.Manual)
            {
                removeProductionGroupActivities = true;
            }

            if (deliveryRef == NumberingMethod.Manual)
            {
                removeDeliveryGroupActivities = true;
            }

            // Each top-level sort is trimmed recursively through RemoveManualNumberSchemeActivity,
            // so nested child sorts lose the activities as well.
            foreach (Sort sort in sortScheme.Sorts)
            {
                RemoveManualNumberSchemeActivity(sort, removeProductionGroupActivities, removeDeliveryGroupActivities);
            }

            if (removeProductionGroupActivities || removeDeliveryGroupActivities)
            {
                var errorMessage = Fusion.Resources.Resource.ManualNumberAutoGrouping_ErrorMessage;
                if (removeProductionGroupActivities)
                {
                    errorMessage += Environment.NewLine + LormeNix.Administration.Resources.Resource.SortEngine_CreateProductionGroup;
                }
                if (removeDeliveryGroupActivities)
                {
                    errorMessage += Environment.NewLine + LormeNix.Administration.Resources.Resource.SortEngine_CreateDeliveryGroup;
                }
                MessageBoxEx.ShowErrorMessage(errorMessage);
            }
           
        }

        private void RemoveManualNumberSchemeActivity(Sort sort, bool removeProductionGroupActivities, bool removeDeliveryGroupActivities)
        {
            // The matches are copied with ToList before removing, so the loop never enumerates the
            // collection it is changing.
            if (removeProductionGroupActivities)
            {
                foreach (ActivityInformation item in sort.Activities.Where(x => x.ActivityId == _productionGroupsId).ToList())
                {
                    sort.Activities.Remove(item);
                }
            }
            if (removeDeliveryGroupActivities)
            {
                foreach (ActivityInformation item in sort.Activities.Where(x => x.ActivityId == _deliveryGroupsId).ToList())
                {
                    sort.Activities.Remove(item);
                }
            }

            // Recurses through every level of child sorts, not just the first.
            foreach (Sort childSort in sort.ChildSorts)
            {
                RemoveManualNumberSchemeActivity(childSort, removeProductionGroupActivities, removeDeliveryGroupActivities);
            }
        }

        private void AddAutoGroups(IEnumerable<SortResult> results, SortScheme sortScheme, ISortSessionContext sortSessionContext, Structure structure,
            Facility facility, IEventAggregator eventAggregator, Guid shellId)
        {
            // Replaces the preview results with the processed activity results, which the rest of
            // this method and the final failure check use.
            results = _sortAPI.ProcessActivities(sortScheme, sortSessionContext, results);

            // The cursor is restored in the finally block even when grouping throws.
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                // autoGroupedItems and sortableGroups are filled by AddSortedGroups;
                // activityResultsGroups holds production groups, which may be size-limited, and
                // activityResultsGroupsNoLimits holds delivery groups, which never are.
                List<Item> autoGroupedItems = new List<Item>();
                List<Group> sortableGroups = new List<Group>();
                List<ISortable> activityResultsGroups = new List<ISortable>();
                List<ISortable> activityResultsGroupsNoLimits = new List<ISortable>();

                var allStructureItems = _smbc.GetItems(structure);

                foreach (var item in results)
                {
                    // The value of each matching activity key is what selects the production group
                    // configuration.
                    foreach (var productionGroupsActivity in item.ActivityResults.Keys.Where(x => x.Key == _productionGroupsId))
                    {
                        var groupConfig = _groupActivityConfigurationManager.GetProductionActivities(productionGroupsActivity.Value);

                        foreach (var group in item.GetActivityResults(_productionGroupsId))
                        {
                            var chunkedLimitedCollections = new List<List<GroupItem>>();
                            // Without a configuration the group is kept as produced by the sort,
                            // with no type, cost scheme or size splitting applied.
                            if (groupConfig != null)
                            {
                                AssignActivityResultsToGroup((group as SortableGroup).Group as StructureProductionGroup, groupConfig);
                                // Splitting happens only for a limit type other than None and a
                                // positive limit; the original group keeps one chunk and each
                                // returned chunk becomes a new group below.
                                if (groupConfig.GroupSizeLimitType != GroupActivitySizeLimitType.None && groupConfig.GroupSizeLimit > 0)
                                {
                                    chunkedLimitedCollections = ChunkLimitedGroupSize((group as SortableGroup).Group, allStructureItems, groupConfig.GroupSizeLimitType, groupConfig.GroupSizeLimit);
                                }
                            }
                            activityResultsGroups.Add(group);

                            foreach (var productionGroupItems in chunkedLimitedCollections)
                            {
                                Group newGroup;
                                // The structure's parent is used as the owning order transaction
                                // for each new group and is null if that parent is not one.
                                var newStructure = _smbc.GetParent(structure) as OrderTransaction;
                                // Creates an empty production group on the same structure; the
                                // chunk's items and the same configuration are then applied to it.
                                _gmbc.CreateNewGroup(structure, out _, newStructure, GroupType.Production, null, null, null, null, null, null, null, false, false, true, out newGroup, out _, out _, false, "AutoGroupService.AddAutoGroups");
                                AssignActivityResultsToGroup(newGroup as StructureGroup, groupConfig);
                                productionGroupItems.ForEach(x => newGroup.GroupItems.Add(x));
                                activityResultsGroups.Add(new SortableGroup(newGroup as StructureProductionGroup));
                            }
                        }
                    }

                    foreach (var deliveryGroupsActivity in item.ActivityResults.Keys.Where(x => x.Key == _deliveryGroupsId))
                    {
                        var groupConfig = _groupActivityConfigurationManager.GetDeliveryActivities(deliveryGroupsActivity.Value);

                        // Delivery groups only get their configured type; they are never split by
                        // size.
                        foreach (var group in item.GetActivityResults(_deliveryGroupsId))
                        {
                            if (groupConfig != null)
                            {
                                AssignActivityResultsToGroup((group as SortableGroup).Group as StructureDeliveryGroup, groupConfig);
                            }
                            activityResultsGroupsNoLimits.Add(group);
                        }
                    }
                }
                // Each list is trimmed on its own, so an item shared between a production group
                // and a delivery group is not compared across the two.
                RemoveDuplicateItems(activityResultsGroups, allStructureItems);
                RemoveDuplicateItems(activityResultsGroupsNoLimits, allStructureItems);
                // Production groups are inserted before delivery groups; both calls append to the
                // same result lists.
                AddSortedGroups(activityResultsGroups, structure, facility, sortableGroups, autoGroupedItems);
                AddSortedGroups(activityResultsGroupsNoLimits, structure, facility, sortableGroups, autoGroupedItems);

                // Runs for every candidate left after trimming, whether or not its insert
                // succeeded.
                foreach (var group in activityResultsGroupsNoLimits)
                {
                    _gmbc.AddUserDefinedValues((group as SortableGroup).Group, facility);
                }

                foreach (var group in activityResultsGroups)
                {
                    _gmbc.AddUserDefinedValues((group as SortableGroup).Group, facility);
                }

                // The project tree is notified only when at least one group was added and an
                // aggregator was supplied.
                if (sortableGroups.Count > 0 && eventAggregator != null)
                {
                    ProjectTreeEntityInfoChangedEventArgs eventArgs =
                        new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                        typeof(Group), structure.GetType(), new List<BaseEntity>(sortableGroups), structure.Id, shellId, (long)structure.DatabaseId);
                    eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(eventArgs);
                }

                // Runs once per distinct item after all groups are in place, linking item tracking
                // points to the parent details set during insertion.
                foreach (var item in autoGroupedItems)
                {
                    CreateParentChildTrackingPointRelationships(item);
                }

                // Reports failure when processing gave no results or no activity results at all,
                // even though the steps above have already run.
                if (!results.Any() || !results.SelectMany(x => x.ActivityResults).Any())
                {
                    MessageBoxEx.ShowErrorMessage(Fusion.Resources.Resource.AutoGroup_FailedMessage);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        private void AssignActivityResultsToGroup(StructureGroup group, GroupActivityConfiguration groupConfig)
        {
            // Production groups get the configured type plus optional cost scheme, work station
            // and cutting scheme ids, with Guid.Empty stored as null. Example:
            // SelectedWorkStationId equal to Guid.Empty leaves WorkStationsId null. Delivery
            // groups get only their type; other group types are left unchanged.
            if (group.GroupType == GroupType.Production)
            {
                group.SelectionListItem = _aslimbc.Get(groupConfig.SelectedProductionGroupTypeId, null, false);
                StructureProductionGroup productionGroup = group as StructureProductionGroup;
                productionGroup.LaborCostSchemesId = groupConfig.SelectedCostSchemeId == Guid.Empty ? null : (Guid?)groupConfig.SelectedCostSchemeId;
                productionGroup.WorkStationsId = groupConfig.SelectedWorkStationId == Guid.Empty ? null : (Guid?)groupConfig.SelectedWorkStationId;
                productionGroup.CuttingSortsId = groupConfig.SelectedCuttingSchemeId == Guid.Empty ? null : (Guid?)groupConfig.SelectedCuttingSchemeId;
            }
            else if(group.GroupType == GroupType.Delivery)
            {
                group.SelectionListItem = _aslimbc.Get(groupConfig.SelectedDeliveryGroupTypeId, null, false);
            }
        }

        private void AddSortedGroups(IEnumerable<ISortable> groups, Structure structure, Facility facility, List<Group> sortableGroups, List<Item> autoGroupedItems)
        {
            // History, selection API and context builder are shared by every group item
            // relationship created in this call.
            List<HistoryRecord> itemsHistory = new List<HistoryRecord>();
            IReportingSelectionApi selectionApi = new ReportingSelectionApi();
            ReportingContextBuilder reportingContextBuilder = new ReportingContextBuilder();
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            foreach (SortableGroup candidateGroup in groups)
            {
                // Only groups that were inserted and added to the structure are reported to the
                // tree. Any broken rules are reported once all groups have been processed.
                var groupBrokenRules = _gmbc.Insert(candidateGroup.Group);
                // A group that fails to insert is skipped entirely and its broken rules are kept
                // for the combined message.
                if (!groupBrokenRules.Any())
                {
                    var groupItems = candidateGroup.Group.GroupItems.OfType<GroupItem>();
                    // Any non-production group is treated as a delivery business object.
                    BusinessObjectType businessObjectType = candidateGroup.Group.GroupType == GroupType.Production ? BusinessObjectType.ProductionGroup : BusinessObjectType.Delivery;
                    var groupTPBrokenRules = _tpbc.UpdateParentTrackingPointDetails(groupItems, new List<GroupItem>(), candidateGroup.Group, businessObjectType, true);
                    // Items are linked and the group is attached to the structure only when the
                    // parent tracking point update reports no broken rules.
                    if (!groupTPBrokenRules.Any())
                    {
                        foreach (GroupItem groupItem in candidateGroup.Group.GroupItems)
                        {
                            var item = _imbc.Get(groupItem.ItemId, null, false);
                            _gmbc.CreateGroupItemTrackingPointRelationship(item, candidateGroup.Group, facility, _trackingPointMessenger, itemsHistory, selectionApi, reportingContextBuilder, null, null, null, null, true);
                            // Keeps each item once even when it sits in several groups, so its
                            // tracking point links are built only once later.
                            if (!autoGroupedItems.Contains(item))
                            {
                                autoGroupedItems.Add(item);
                            }

                            // Production groups push their work station id, possibly null, onto
                            // every structure item with the same id.
                            if (candidateGroup.Group as StructureProductionGroup != null)
                            {
                                foreach (Item structureItem in structure.Items.Where(structureItem => structureItem.Id == groupItem.ItemId))
                                {
                                    structureItem.AssemblyWorkStationId = (candidateGroup.Group as StructureProductionGroup).WorkStationsId;
                                }
                            }
                        }
                        _gmbc.AddGroupToParent(candidateGroup.Group, structure);
                        sortableGroups.Add(candidateGroup.Group);
                    }
                    else
                    {
                        brokenRules.AddRange(groupTPBrokenRules);
                    }
                    // Item summaries are refreshed for every inserted group, including one whose
                    // tracking point update failed.
                    _gmbc.UpdateItemSummaries(candidateGroup.Group.GroupType, new List<StructureGroup>() { (StructureGroup)candidateGroup.Group });
                }
                else
                {
                    brokenRules.AddRange(groupBrokenRules);
                }
            }

            // All broken rules from this batch are shown together in one message.
            if (brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRules);
            }
        }

        private void CreateParentChildTrackingPointRelationships(Item item)
        {
            // For every parent detail id on each item tracking point, the second element of the
            // lookup lists existing children; a link is created only when this tracking point is
            // missing, so repeated runs add no duplicates.
            foreach (var itemTP in item.TrackingPoints)
            {
                foreach (long parentTPDetailId in itemTP.ParentTrackingPointDetailIds)
                {
                    if (!_tpmbc.GetParentAndChildTrackingPointFromDatabaseId(parentTPDetailId).Item2.Any(ctp => ctp.DatabaseId == itemTP.DatabaseId))
                    {
                        _tpmbc.CreateParentTrackingPointDetails((long)itemTP.DatabaseId, parentTPDetailId);
                    }
                }
            }
        }

        /// <summary>
        /// A model item can show up on multiple pieces and needs to be grouped once, remove any extra groups
        /// </summary>
        private void RemoveDuplicateItems(List<ISortable> activityResultsGroups, IEnumerable<Item> allStructureItems)
        {
            // Compares each group item with the same item in all later groups, keeping a running
            // quantity against the structure item's total. Example: total 4, groups holding 3, 2
            // and 1 of item A: 3+2 exceeds 4, so A is removed from the second group entirely and
            // the total drops back to 3; then 3+1 fits, so the third group keeps its 1. An item
            // missing from the structure counts as 0, so every later occurrence is removed.
            List<SortableGroup> unnecesaryGroups = new List<SortableGroup>();

            for (int i = 0; i < activityResultsGroups.Count; i++)
            {
                if (activityResultsGroups.ElementAt(i) is SortableGroup)
                {
                    foreach (GroupItem item in (activityResultsGroups.ElementAt(i) as SortableGroup).Group.GroupItems)
                    {
                        int allItemsQuantity = (int)(allStructureItems.FirstOrDefault(x => x.Id == item.ItemId)?.TotalQuantity ?? 0);
                        int totalQuantity = item.Quantity;
                        for (int j = i + 1; j < activityResultsGroups.Count; j++)
                        {
                            SortableGroup nextActivityGroup = activityResultsGroups.ElementAt(j) as SortableGroup;
                            List<GroupItem> nextGroupItems = nextActivityGroup.Group.GroupItems.Cast<GroupItem>().ToList();
                            totalQuantity += nextGroupItems.Sum(x => x.ItemId == item.ItemId ? x.Quantity : 0);

                            // Only the first matching entry of the later group is removed, and
                            // always its whole quantity rather than the excess.
                            if (totalQuantity > allItemsQuantity)
                            {
                                GroupItem itemToRemove = nextGroupItems.FirstOrDefault(x => x.ItemId == item.ItemId);
                                if (itemToRemove != null)
                                {
                                    totalQuantity -= itemToRemove.Quantity;
                                    nextActivityGroup.Group.GroupItems.Remove(itemToRemove);
                                    nextGroupItems.Remove(itemToRemove);
                                }

                                // A later group emptied this way is dropped after the scan, so
                                // indices stay stable while looping.
                                if (!nextGroupItems.Any())
                                {
                                    unnecesaryGroups.Add(nextActivityGroup);
                                }
                            }
                        }
                    }
                }
            }

            foreach (SortableGroup group in unnecesaryGroups)
            {
                activityResultsGroups.Remove(group);
            }
        }

        /// <summary>
        /// Peels chunks off the end of the group until the remainder fits the limit. Example, Item
        /// limit 10 with A:4, B:5, C:6: the first chunk is C:6 plus B:4 split off, leaving A:4,
        /// B:1. The group keeps the first chunk and the remainder is returned as a new group.
        /// </summary>
        private List<List<GroupItem>> ChunkLimitedGroupSize(Group group, IEnumerable<Item> allStructureItems, GroupActivitySizeLimitType sizeLimitType, int sizeLimit)
        {
            List<GroupItem> sourceItems = group.GroupItems.Cast<GroupItem>().ToList();
            List<List<GroupItem>> overflowGroups = new List<List<GroupItem>>();
            List<GroupItem> finalItems;

            while (sourceItems.Sum(x => GetGroupItemQuantity(x, allStructureItems, sizeLimitType)) > sizeLimit)
            {
                List<GroupItem> overflowItems = new List<GroupItem>();
                LimitGroupItemCollectionQuantity(sourceItems, overflowItems, allStructureItems, sizeLimitType, sizeLimit);
                // Stops when nothing could be moved, for example when one lumber unit alone
                // exceeds the limit, so the loop cannot spin forever.
                if (!overflowItems.Any())
                {
                    break;
                }
                overflowGroups.Add(overflowItems);
            }

            if (sourceItems.Any() && overflowGroups.Any())
            {
                // A remainder under half the limit is topped up to half from the last chunk.
                // Example, limit 10 with A:1, B:10: the chunk is B:10 and the remainder A:1. Since
                // 1 is under 5, B is split into 6 and 4, giving [B:6] and [A:1, B:4].
                if (sourceItems.Sum(x => GetGroupItemQuantity(x, allStructureItems, sizeLimitType)) < Math.Floor((decimal)sizeLimit / 2))
                {
                    LimitGroupItemCollectionQuantity(overflowGroups.Last(), sourceItems, allStructureItems, sizeLimitType, (int)Math.Floor((decimal)sizeLimit / 2));
                }
            }
                   
            // The remainder is appended last, so First is the first peeled chunk whenever one
            // exists and the remainder otherwise; that list replaces the group's items.
            overflowGroups.Add(sourceItems);
            finalItems = overflowGroups.First();

            group.GroupItems.Clear();
            finalItems.ForEach(x => group.GroupItems.Add(x));
            overflowGroups.Remove(finalItems);
            return overflowGroups;
        }

        private int GetGroupItemQuantity(GroupItem groupItem, IEnumerable<Item> allStructureItems, GroupActivitySizeLimitType sizeLimitType)
        {
            // Item mode counts the group item quantity. Lumber mode multiplies it by the matching
            // component item's lumber piece count, for example 3 times 4 gives 12, and counts 0
            // when the item is missing or not a component item. A null item or other mode also
            // gives 0.
            if (groupItem != null)
            {
                if (sizeLimitType == GroupActivitySizeLimitType.Item)
                {
                    return groupItem.Quantity;
                }
                else if (sizeLimitType == GroupActivitySizeLimitType.Lumber)
                {
                    ComponentItem item = allStructureItems.FirstOrDefault(x => x.Id == groupItem.ItemId) as ComponentItem;
                    if (item == null)
                    {
                        return 0;
                    }
                    return groupItem.Quantity * item.LumberPieceCount;
                }
            }
            return 0;
        }

        /// <summary>
        /// Move items from sourceItems to overflowItems up to the limit, splitting item quantities as necessary
        /// </summary>
        private void LimitGroupItemCollectionQuantity(List<GroupItem> sourceItems, List<GroupItem> overflowItems, IEnumerable<Item> allStructureItems, GroupActivitySizeLimitType sizeLimitType, int limit)
        {
            // Walks the source from its end; Enumerable.Reverse buffers the list first, so
            // removing from sourceItems during the loop is allowed. Whole items move while they
            // fit; the first that does not fit is split and the walk stops.
            if (sizeLimitType == GroupActivitySizeLimitType.Item)
            {
                foreach (GroupItem item in sourceItems.AsEnumerable().Reverse())
                {
                    int overflowItemsCount = overflowItems.Sum(x => x.Quantity);

                    if (item.Quantity + overflowItemsCount <= limit)
                    {
                        overflowItems.Add(item);
                        sourceItems.Remove(item);
                    }
                    else
                    {
                        // An already full overflow stops the walk without creating a zero-quantity
                        // split.
                        if (overflowItemsCount >= limit)
                        {
                            break;
                        }

                        GroupItem newItem = new GroupItem();
                        newItem.OwnerType = TransactionGroupItemOwnerType.None;
                        newItem.ItemId = item.ItemId;
                        newItem.ItemDbId = item.ItemDbId;
                        newItem.ContainerDbId = item.ContainerDbId;
                        newItem.ContainerId = item.ContainerId;
                        newItem.ContainerGroupType = item.ContainerGroupType;
                        // The split fills the overflow exactly to the limit. Example: limit 10,
                        // overflow 6, item quantity 5 gives a new item of 4 and leaves 1 behind.
                        newItem.Quantity = limit - overflowItemsCount;

                        item.Quantity -= newItem.Quantity;
                        overflowItems.Add(newItem);
                        break;
                    }
                }
            }
            else if (sizeLimitType == GroupActivitySizeLimitType.Lumber)
            {
                int allowedItemQuantity = 0;
                foreach (GroupItem item in sourceItems.AsEnumerable().Reverse())
                {
                    // Both sides are measured in lumber pieces, and the per-unit count comes from
                    // integer division of the item's pieces by its quantity.
                    int overflowItemsCount = overflowItems.Sum(x => GetGroupItemQuantity(x, allStructureItems, sizeLimitType));
                    int itemLumberPieceCount = GetGroupItemQuantity(item, allStructureItems, sizeLimitType);
                    int singleItemLumberPieceCount = itemLumberPieceCount / item.Quantity;

                    if (itemLumberPieceCount + overflowItemsCount <= limit)
                    {
                        overflowItems.Add(item);
                        sourceItems.Remove(item);
                    }
                    else
                    {
                        if (overflowItemsCount >= limit)
                        {
                            break;
                        }

                        // Only whole units move. Example: limit 20, overflow 12, item 3 units of 4
                        // pieces: (20-12)/4 gives 2 units moved and 1 left.
                        allowedItemQuantity = (limit - overflowItemsCount) / singleItemLumberPieceCount;
                        // When not even one unit fits in the remaining room, the item stays whole
                        // in the source.
                        if (allowedItemQuantity <= 0)
                        {
                            break;
                        }

                        GroupItem newItem = new GroupItem();
                        newItem.OwnerType = TransactionGroupItemOwnerType.None;
                        newItem.ItemId = item.ItemId;
                        newItem.ItemDbId = item.ItemDbId;
                        newItem.ContainerDbId = item.ContainerDbId;
                        newItem.ContainerId = item.ContainerId;
                        newItem.ContainerGroupType = item.ContainerGroupType;
                        newItem.Quantity = allowedItemQuantity;

                        item.Quantity -= newItem.Quantity;
                        overflowItems.Add(newItem);
                        break;
                    }
                }
            }
        }

        private KeyValuePair<bool, bool> CanDeleteProductionAndDeliveryGroups(SortScheme sortScheme)
        {
            // Scans only the top-level sorts and their direct children, not deeper levels. Because
            // manual-number activities are already removed, a type with manual numbering reports
            // false here and its existing groups are neither lock-checked nor deleted.
            bool canDeleteProductionGroups = false;
            bool canDeleteDeliveryGroups = false;

            foreach (Sort sort in sortScheme.Sorts)
            {
                foreach (ActivityInformation activity in sort.Activities)
                {
                    if (activity.ActivityId == _productionGroupsId)
                    {
                        canDeleteProductionGroups = true;
                    }
                    else if (activity.ActivityId == _deliveryGroupsId)
                    {
                        canDeleteDeliveryGroups = true;
                    }
                }

                foreach (var child in sort.ChildSorts)
                {
                    foreach (ActivityInformation activity in child.Activities)
                    {
                        if (activity.ActivityId == _productionGroupsId)
                        {
                            canDeleteProductionGroups = true;
                        }
                        else if (activity.ActivityId == _deliveryGroupsId)
                        {
                            canDeleteDeliveryGroups = true;
                        }
                    }
                }
            }

            // Key is the production flag and Value the delivery flag, the order AutoGroup and
            // DeleteGroups rely on.
            KeyValuePair<bool, bool> result = new KeyValuePair<bool, bool>(canDeleteProductionGroups, canDeleteDeliveryGroups);
            return result;
        }
    }
}
