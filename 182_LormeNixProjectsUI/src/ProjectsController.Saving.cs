using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Projects.UI
{


    /// <summary>
    /// Controller that manages the project and order transaction being edited in a shell.
    /// </summary>
    public sealed partial class ProjectsController : IProjectsController, ITrackingPointAssociateNameResolver
    {
        #region Member Methods


        /// <summary>
        /// Method that saves the consolidated order transaction.
        /// </summary>
        private ResultInfo SaveOrderTransaction()
        {
            Log.Trace("ProjectsController.SaveOrderTransaction|start|");

            var redoContactTrigger = new Tuple<bool, bool>(false, false);
            var redoSiteTrigger = new Tuple<bool, bool>(false, false);
            var redoStructureContactTrigger = new Tuple<bool, bool>(false, false);
            var redoStructureSiteTrigger = new Tuple<bool, bool>(false, false);

            var triggerUploadRebuild = false;
            var hasCustomerIdChanged = false;

            var userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();
            // The cached database copy is the baseline for every comparison below. A
            // shallow-loaded copy is realized first, so its scheduling units, site info and
            // contacts are populated before they are compared.
            var orderTransactionInDatabase = _entityCacheFactory.GetCache<OrderTransaction>().GetValue(_clonedCurrentOrderTransaction.Id);
            if (orderTransactionInDatabase.ShallowLoaded)
            {
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransactionInDatabase);
            }
            // A customer change is forwarded to ProcessTriggers after a successful save.
            if (orderTransactionInDatabase.CustomerId != _clonedCurrentOrderTransaction.CustomerId)
            {
                hasCustomerIdChanged = true;
            }

            ProjectTreeEntityInfoChangedEventArgs.ChangeType modelChangeType = ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged;
            EntityCategoryChangingEventArgs entityCategoryChangingEventArgs = null;
            var updateCategoryPath = false;
            //Monitors for triggered recalculation of calendar and structure scheduling
            _calendarChanges.Clear();
            if (_clonedSelectedEntity is OrderTransaction
                && _cachedSelectedObject is OrderTransaction)
            {
                //Flat SchedulingUnits section in OrderTransaction to see if they changed
                GetCalendarDataChanges(_clonedCurrentOrderTransaction.SchedulingUnitsCollection,
                    orderTransactionInDatabase.SchedulingUnitsCollection);

                //Check if JobSiteInfo is Loaded. If it is not load it. 
                if (_clonedCurrentOrderTransaction.JobSiteInfo == null)
                {
                    var jobSiteInfo = (JobSiteInfo)_jobSiteInfoManagerBC.Get(orderTransactionInDatabase.JobSiteInfoId, orderTransactionInDatabase.JobSiteInfoDbId);
                    if (jobSiteInfo != null)
                    {
                        _clonedCurrentOrderTransaction.JobSiteInfo = jobSiteInfo;
                        // The loaded site info is tied to this transaction. DatabaseId.Value
                        // throws if the transaction has no database id.
                        _clonedCurrentOrderTransaction.JobSiteInfo.TransactionDbId = _clonedCurrentOrderTransaction.DatabaseId.Value;
                    }
                }

                //Flat out JobSiteInfo section in OrderTransaction to see if it changed.  
                redoSiteTrigger = GetSiteAddressChanges(_clonedCurrentOrderTransaction.JobSiteInfo.PostalAddresses, orderTransactionInDatabase.JobSiteInfo.PostalAddresses);

                redoContactTrigger = GetContactDataChanges(_clonedCurrentOrderTransaction.AssignedContacts, orderTransactionInDatabase.AssignedContacts);

            }
            else if (_clonedSelectedEntity is Structure
                && _cachedSelectedObject is Structure)
            {
                //Is the Structures CategoryId being changed?
                var currentRdo = _clonedSelectedEntity as Structure;
                var originalRdo = _cachedSelectedObject as Structure;

                if (originalRdo.CategoryId != currentRdo.CategoryId)
                {
                    // This is published before the save so listeners learn of the category change
                    // in advance. IsCanceled is set from the save result further down.
                    entityCategoryChangingEventArgs = new EntityCategoryChangingEventArgs(originalRdo.Id, _shellId);
                    _eventAggregator.GetEvent<EntityCategoryChangingEvent>().Publish(entityCategoryChangingEventArgs);
                    updateCategoryPath = true;
                }

                //Check if JobSiteInfo is Loaded. If it is not load it. 
                if (currentRdo.JobSiteInfo == null)
                {
                    var jobSiteInfo = (JobSiteInfo)_jobSiteInfoManagerBC.Get(currentRdo.JobSiteInfoId, currentRdo.JobSiteInfoDbId);
                    if (jobSiteInfo != null)
                    {
                        currentRdo.JobSiteInfo = jobSiteInfo;
                        // The loaded site info is tied to the structure's transaction.
                        currentRdo.JobSiteInfo.TransactionDbId = currentRdo.TransactionsDbId;
                    }
                }

                //Flat out JobSiteInfo section in Structure to see if it changed.  
                var assignedAddress = new List<PostalAddress>();
                var simulatedList = currentRdo.JobSiteInfo.PostalAddresses;
                // The original structure may have no site info loaded. An empty list means no
                // cached address is walked, so no site flag can be raised.
                IEnumerable<PostalAddress> originalList = originalRdo.JobSiteInfo == null ? assignedAddress : originalRdo.JobSiteInfo.PostalAddresses;
                redoStructureSiteTrigger = GetSiteAddressChanges(simulatedList, originalList);

                //Flat Contacts section in Structure to see if they changed
                redoStructureContactTrigger = GetContactDataChanges(currentRdo.AssignedContacts, originalRdo.AssignedContacts);

                //Flat SchedulingUnits section in Structure to see if they changed
                GetCalendarDataChanges(currentRdo.SchedulingUnitsCollection, originalRdo.SchedulingUnitsCollection);
            }

            //Monitors for changes to properties in the structure or/and item of a structure. Needed for reinitialization of the Project tree
            var historyRecords = GetHistoryRecords();
            // This also sets modelChangeType; it becomes RefreshTree only when an item's report
            // group changed.
            var changeTrigger = TriggerProjectTreeSort(_clonedSelectedEntity, out modelChangeType);

            //Retrieve logged in user
            var currentUser = userManagerBC.Get(LogonAPI.Instance.CurrentlyLoggedInUserId);

            // Both calls act on the clone before Update, and they run whether or not Update then
            // reports broken rules.
            _orderTransactionManagerBC.UpdatePreviousTable(_clonedCurrentOrderTransaction, currentUser);
            _orderTransactionManagerBC.SetTotalPriceForStructureRecost(PricingEngine, _clonedCurrentOrderTransaction);

            var brokenRules = _orderTransactionManagerBC.Update(_clonedCurrentOrderTransaction, historyRecords,
                                                                out triggerUploadRebuild, false);

            if (entityCategoryChangingEventArgs != null)
            {
                // Broken rules mean the save did not take effect, so listeners are told the
                // category change was canceled.
                entityCategoryChangingEventArgs.IsCanceled = brokenRules.Count > 0;
            }

            // triggerUploadRebuild comes from Update's out parameter and is carried out through
            // the result.
            var resultInfo = new ResultInfo(brokenRules, triggerUploadRebuild);
            
            if (!resultInfo.HasError)
            {
                if (_clonedSelectedEntity is Item)
                {
                    var currentRdo = _clonedSelectedEntity as Item;
                    if (changeTrigger)
                    {
                        _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(
                            modelChangeType, typeof(Item), currentRdo.ParentType, currentRdo, currentRdo.ParentId,
                            _shellId, currentRdo.ParentDbId));
                    }
                }

                if (_clonedSelectedEntity is LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Set)
                {
                    var currentRdo = _clonedSelectedEntity as LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Set;
                    if (changeTrigger)
                    {
                        _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(
                            modelChangeType, typeof(LormeNix.ProjectManagement.BusinessEntities
                            .ProductItemStructures.Set), currentRdo.ParentType, currentRdo, currentRdo.ParentId,
                            _shellId, currentRdo.ParentDbId.Value));
                    }
                }

                var args = new ApplyPricingEventArgs(this, _clonedSelectedEntity.Id, _shellId);
                _eventAggregator.GetEvent<ApplyPricingEvent>().Publish(args);

                // The cursor is reset in the finally block, so it is restored even if
                // ProcessTriggers throws.
                Mouse.OverrideCursor = Cursors.AppStarting;
                try
                {
                    // Argument order must match ProcessTriggers. Each Tuple supplies two flags,
                    // and the site tuples are in the order returned by GetSiteAddressChanges.
                    ProcessTriggers(false,
                        false,
                        hasCustomerIdChanged,
                                    redoContactTrigger.Item1, redoContactTrigger.Item2,
                                    redoSiteTrigger.Item1, redoSiteTrigger.Item2,
                                    redoStructureContactTrigger.Item1, redoStructureContactTrigger.Item2,
                                    redoStructureSiteTrigger.Item1, redoStructureSiteTrigger.Item2
                                    , false, updateCategoryPath);
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }   
            }

            if (!resultInfo.HasError)
            {
                // Trip rollups are updated on the cached transaction, not the clone, and only
                // after a save without errors.
                UpdateTripRollupValues(this._cachedCurrentOrderTransaction);            
            }

            Log.Debug(string.Format("ProjectsController.SaveOrderTransaction|finish|HasError={0}", resultInfo?.HasError));
            return resultInfo;
        }

        /// <summary>
        /// Method that records the calendars whose scheduling units have changed
        /// </summary>
        /// <param name="clonedCollection"></param>
        /// <param name="cachedCollection"></param>
        private void GetCalendarDataChanges(IEnumerable<SchedulingUnit> clonedCollection, IEnumerable<SchedulingUnit> cachedCollection)
        {
            Log.Trace("ProjectsController.GetCalendarDataChanges|start|");

            var calendarId = Guid.Empty;
            // The list is cleared on every call, so each call replaces the previous result rather
            // than adding to it.
            _calendarChanges.Clear();
            //Check to see if an entry is missing from clonedORder.  Will happen when checkbox is checked or unchecked for a typical size
            using (var iter = cachedCollection.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var schedulingUnit = iter.Current;
                    var refreshCalendarUsageCounts = false;
                    var refreshCalendarCounts = false;
                    //Check for changes based on calendar ID and unit size where unit size may have switched 
                    // the index, but also check for industry switch or removal of model
                    if (!(clonedCollection.Any(
                        x => x.UnitSize == schedulingUnit.UnitSize && x.CalendarID == schedulingUnit.CalendarID)))
                    {
                        // This is reached only when no cloned unit has the same UnitSize and
                        // CalendarID. calendarId is read only after this assignment, because a
                        // flag is set only inside this block.
                        calendarId = schedulingUnit.CalendarID;
                        // No calendar with the same ID was found in the cloned order transaction at all:
                        // it has been either de-assigned or completely removed from the calendar; we refresh usage
                        // counts in this case
                        if (!clonedCollection.Any(x => x.CalendarID == schedulingUnit.CalendarID))
                        {
                            // The calendar no longer appears in the clone at all, so its usage
                            // counts need refreshing.
                            refreshCalendarUsageCounts = true;
                        }
                        else
                        {
                            // The calendar is still used, but with a different unit size, so only
                            // its counts need refreshing.
                            refreshCalendarCounts = true;
                        }
                    }

                    if (refreshCalendarUsageCounts || refreshCalendarCounts)
                    {
                        // Exactly one of the two flags is true here. A calendar that loses several
                        // units is added once per unit, so the list can hold the same calendar
                        // more than once.
                        _calendarChanges.Add(new Tuple<Guid, bool, bool>(calendarId, refreshCalendarUsageCounts, refreshCalendarCounts));
                    }
                }
            }
            Log.Debug("ProjectsController.GetCalendarDataChanges|finish|");
        }

        /// <summary>
        /// This method will verify if anything changed in the contacts collection
        /// </summary>
        /// <param name="clonedCollection"></param>
        /// <param name="cachedCollection"></param>
        /// <returns></returns>
        private Tuple<bool, bool> GetContactDataChanges(IEnumerable<AssignedContact> clonedCollection, IEnumerable<AssignedContact> cachedCollection)
        {
            Log.Trace("ProjectsController.GetContactDataChanges|start|");
            var removedFromCollection = false;
            var changedPrimaryContact = false;

            //Check to see if an entry is missing from clonedORder.  Will happen when checkbox is checked
            using (var iter = cachedCollection.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var contact = iter.Current;
                    // A contact is unchanged when the clone has the same Id with the same
                    // IsPrimary value. If the Id is still there but IsPrimary differs, the primary
                    // contact changed; if the Id is gone, the contact was removed. Only cached
                    // entries are walked, so contacts that exist only in the clone never set a
                    // flag.
                    if (!(clonedCollection.Any(x => x.Id == contact.Id && x.IsPrimary == contact.IsPrimary)))
                    {
                        if (!clonedCollection.Any(x => x.Id == contact.Id))
                        {
                            removedFromCollection = true;
                        }
                        else
                        {
                            changedPrimaryContact = true;
                        }
                    }
                }
            }
            Log.Debug("ProjectsController.GetContactDataChanges|finish|");
            return new Tuple<bool, bool>(removedFromCollection, changedPrimaryContact);
        }

        /// <summary>
        /// Method used to determine if jobsite  address changed
        /// </summary>
        /// <param name="clonedCollection"></param>
        /// <param name="cachedCollection"></param>
        /// <returns></returns>
        private Tuple<bool, bool> GetSiteAddressChanges(IEnumerable<PostalAddress> clonedCollection, IEnumerable<PostalAddress> cachedCollection)
        {
            Log.Trace("ProjectsController.GetSiteAddressChanges|start|");
            var removedFromCollection = false;
            var changedPrimaryContact = false;

            //Check to see if an entry is missing from clonedORder.  Will happen when checkbox is checked
            using (var iter = cachedCollection.GetEnumerator())
            {
                while (iter.MoveNext())
                {
                    var contact = iter.Current;
                    // A cached address counts as unchanged only when some cloned address matches
                    // it on all six fields. Id is not compared, so an address re-created with
                    // identical fields raises no flag.
                    if (!(clonedCollection.Any(x => (x.Country == contact.Country) && (x.City == contact.City) && (x.PostalCode == contact.PostalCode) && (x.State == contact.State) && (x.Street == contact.Street) && (x.Street2 == contact.Street2))))
                    {
                        // This runs only for a cached address with no field-for-field match. If
                        // the clone holds any address with a different Id, the change is flagged
                        // as changed. If the clone is empty, or holds only that same Id, it is
                        // flagged as removed.
                        if (clonedCollection.Any(x => x.Id != contact.Id))
                        {
                            changedPrimaryContact = true;
                        }
                        else
                        {
                            removedFromCollection = true;
                        }
                    }
                }
            }
            Log.Debug("ProjectsController.GetSiteAddressChanges|finish|");
            // The pair comes back as (changedPrimaryContact, removedFromCollection), the reverse
            // of the contact method's order. SaveOrderTransaction passes Item1 and Item2 to
            // ProcessTriggers in that position, so the order of the two flags must stay as it is.
            return new Tuple<bool, bool>(changedPrimaryContact, removedFromCollection);
        }

        /// <summary> Determines whether the project tree needs to be updated for the model </summary>
        /// <param name="model">The model.</param> <returns></returns>
        private bool TriggerProjectTreeSort(object model, out ProjectTreeEntityInfoChangedEventArgs.ChangeType changeType)
        {
            // The default is PropertyChanged; only a report group change escalates it to
            // RefreshTree.
            changeType = ProjectTreeEntityInfoChangedEventArgs.ChangeType.PropertyChanged;
            var item = model as Item;
            var set = model as Set;
            if (item != null) //only need to check for Items and Lots, 
            {
                var originalItem = _entityCacheFactory.GetCache<Item>().GetValue(item.Id);
                // A name or description change returns early with PropertyChanged, even if the
                // report group also changed.
                if (originalItem.Description != item.Description || originalItem.Name != item.Name)
                {
                    return true;
                }

                if (originalItem.ReportGroupId != item.ReportGroupId)
                {
                    changeType = ProjectTreeEntityInfoChangedEventArgs.ChangeType.RefreshTree;
                    return true;
                }
                
                // Need the height for sorting Individual Items
                var individualItem = item as IndividualItem;
                if (individualItem == null)
                {
                    return false;
                }

                var originalIndividualItem = originalItem as IndividualItem;
                // This relies on the cached original being an IndividualItem whenever the edited
                // item is one; otherwise the cast yields null and this line throws.
                if (individualItem.Piece.ActualMeasurement != originalIndividualItem.Piece.ActualMeasurement)
                {
                    return true;
                }
            }
            else if (set != null && _entityCacheFactory.GetCache<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
                .Set>().GetValue(set.Id).Name != set.Name)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the transaction.
        /// </summary>
        /// <returns> The broken rules of all validatable view models. </returns>
        private List<BrokenRule> Validate()
        {
            return
                GetDataContextsFromFromWorkingRegion()
                    .OfType<IValidatableViewModel>()
                    .SelectMany((validatable => validatable.Validate()))
                    .ToList();
        }

        /// <summary>
        /// Responsible for clearing the history records from all viewmodels that
        /// implement <see cref="IHistoryRecordsContainerProvider"/>.
        /// </summary>
        private void ClearHistoryRecords()
        {
            foreach (var container in GetHistoryRecordContainers())
            {
                container.ClearHistoryRecords();
            }
        }

        /// <summary>
        /// Responsible for returning all history records from all viewmodels that
        /// implement <see cref="IHistoryRecordsContainerProvider"/> as one enumerable.
        /// </summary>
        /// <returns>A single collection of history records.</returns>
        private IEnumerable<HistoryRecord> GetHistoryRecords()
        {
            // The result is lazy, so the containers are queried again each time it is enumerated.
            return GetHistoryRecordContainers().SelectMany(container => container.HistoryRecords);
        }

        /// <summary>
        /// Responsible for returning the collection of HistoryRecord containers exposed by all
        /// viewmodels that implement <see cref="IHistoryRecordsContainerProvider"/>.
        /// </summary>
        /// <returns>A collection of viewmodel exposed HistoryRecord containers.</returns>
        private IEnumerable<IHistoryRecordsContainer> GetHistoryRecordContainers()
        {
            var dataContexts = GetDataContextsFromFromWorkingRegion();

            var providers = dataContexts.OfType<IHistoryRecordsContainerProvider>();

            return providers.Select(provider => provider.Container);
        }

        /// <summary>
        /// Processes the automatic syncing structures.
        /// </summary>
        /// <param name="orderTransaction"> The order transaction. </param>
        /// <param name="eventArgs"></param>
        private void ProcessAutoSync(OrderTransaction orderTransaction, NotifyProjectControllersOfModelSavedEventArgs eventArgs = null)
        {
            Log.Trace("ProjectsController.ProcessAutoSync|start|");
            // Structures are synced only when this shell holds an edit lock at order-transaction
            // level, since the sync modifies the order.
            if (_currentLevelLock != null && _currentLevelLock.IsEditLock && "OrderTransaction".Equals(_currentLevelLock.LockedEntityType, StringComparison.OrdinalIgnoreCase) && orderTransaction != null)
            {
                // Determine whether any structures associated with the order transaction matches the model
                // that was updated from the model end.
                var structures = orderTransaction.Structures.Where((s => eventArgs != null ? eventArgs.ModelId == s.ModelId && !eventArgs.SmartSyncExcludedStructureIds.Contains(s.DatabaseId.Value) : true));
                foreach (var structure in structures)
                {
                    // Shallow-loaded structures are skipped, as are those with auto-sync off or
                    // already in sync.
                    if (structure.IsAutoSync && !structure.ShallowLoaded
                        && _structureManagerBC.IsStructureOutOfSync(structure))
                    {
                        _importSyncService.SyncModelToStructure(structure, orderTransaction, _pricingEngine, _shellId);
                        // The order is signalled as updated once per structure that was synced.
                        SignalEntityAsUpdated(typeof(OrderTransaction));
                    }
                }
            }
            Log.Debug("ProjectsController.ProcessAutoSync|finish|");
        }

        /// <summary>
        /// Records the OrderTransactionId that was just closed in the management user settings.
        /// </summary>
        private void SaveLastClosedEntityInformation()
        {
            // Nothing is recorded when no project is open.
            if (_cachedCurrentProject != null)
            {
                Log.Trace("ProjectsController.SaveLastClosedEntityInformation|start|");
                long? databaseId;
                Guid entityId;
                string entityType;
                // An open order transaction takes priority over its project as the last closed
                // entry.
                if (CachedCurrentOrderTransaction != null)
                {
                    entityId = CachedCurrentOrderTransaction.Id;
                    // DatabaseId.Value throws if the entity has never been saved.
                    databaseId = CachedCurrentOrderTransaction.DatabaseId.Value;
                    entityType = typeof(OrderTransaction).FullName;
                }
                else
                {
                    entityId = _cachedCurrentProject.Id;
                    databaseId = _cachedCurrentProject.DatabaseId.Value;
                    entityType = typeof(Project).FullName;
                }

                _managementUserSettings.LastClosedEntityId = entityId;
                _managementUserSettings.LastClosedEntitydbId = databaseId;
                _managementUserSettings.LastClosedEntityTypeName = entityType;
                Log.Debug("ProjectsController.SaveLastClosedEntityInformation|finish|");
            }
        }

        /// <summary>
        /// Force Unlocks Entity currently being edited.
        /// </summary>
        private void ForceUnlock()
        {
            if (_currentLevelLock != null)
            {
                // The lock is released only if the user answers Yes.
                var result = MessageBoxEx.ShowWarningMessage(string.Format(Resource.SoftLocking_UnlockItem_Msg, _currentLevelLock.LockInfo) + "\n", Resource.System_Question_Confirmation_Msg, MessageBoxEx.MessageBoxExButton.YesNo);

                if (result.Equals(MessageBoxEx.ResultValue.Yes))
                {
                    LockHelper.ForceUnlockEntity(_currentLevelLock);
                }
            }
        }

        #endregion

        #region Event Handling Members


        /// <summary> Listen for the Import Sync service to complete it's process </summary> 
        /// <param name="args"></param>
        private void RefreshCloneEvent(PricingSavedOnImportSyncEventArgs args)
        {
            RefreshClone(false);
        }

        /// <summary> Listen the DataChangedByTriggerEvent and refresh clone is this is the active project    
        /// </summary>
        /// <param name="args"></param>
        private void OnDataChangedByTrigger(DataChangedEventArgs args)
        {
            // Refreshes are ignored when no order transaction is open or the event carries no
            // data.
            if (_cachedCurrentOrderTransaction != null && args?.Data != null)
            {
                var changedOrderTransaction = args.Data as OrderTransaction;
                if (changedOrderTransaction != null && _cachedCurrentOrderTransaction.Id == changedOrderTransaction.Id)
                {
                    RefreshClone(false);
                }
                else
                {
                    var changedStructure = args.Data as Structure;
                    if (changedStructure != null)
                    {
                        // A changed structure triggers a refresh only when it belongs to the
                        // currently open order.
                        if (_cachedCurrentOrderTransaction.Structures.Any(s => changedStructure.Id == s.Id))
                        {
                            RefreshClone(false);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
