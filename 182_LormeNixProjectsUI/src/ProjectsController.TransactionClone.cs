/*
 * Keeps a cloned working copy of the current order transaction and selected entity in step with
 * their cached copies, and saves groups from the clone. After an update, the members copy the new
 * timestamp from the clone onto the cached copy. GetClonedOrderTransaction finds or builds a clone
 * and registers it with the order transaction manager, so later lookups return the same instance.
 * SaveGroup picks a save path by the selected entity's runtime type. For structure groups it also
 * records selection-list and calendar changes, saves, and runs ProcessTriggers, which reads the
 * _calendarChanges list that SaveGroup clears and refills. Any successful save ends by recomputing
 * trip rollups for the cached order transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Management.Common.UI;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using Unity;
using System.ComponentModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Taskbar;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Foundation.Validation;
using Prism.Events;
using LormeNix.Projects.UI.Events;
using LormeNix.Management.Settings;
using LormeNix.Common.UI.Events;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Foundation.Utilities;
using LormeNix.Common.UI.SelectionAPI;
using ProjectManagerBC = LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.ProjectManagerBC;
using LormeNix.Reporting.UI.SelectionAPI;
using CalendarTypeTriggerOptions = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.DataTriggerOptions;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Projects.UI.Enums;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using Project = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project;

namespace LormeNix.Projects.UI
{
    /// <summary>
    /// This will be the controller that will be shared by the window wrapping the PaneContainer and Sidesheet.  
    /// Eventually it will centralize all shared views functionality
    /// This needs to be re-designed and moved to the BC project.
    /// Ideally it should have a unified interface to expose and receive logic relationships between Projects.Controls.Legacy views.
    /// The logic might differ from View to View, but rather than one-by-one,
    /// the logic might have some sort of concept of associating views with other views.
    /// </summary>
    public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer, INotifyPropertyChanged, IShellController, ITrackingPointAssociateNameResolver, ISelectionContainer
    {


        /// <summary>
        /// Signal the entity you passed in has been updated.  Would be useful to pass to your parent/shell 
        /// as well so they can act accordingly
        /// Mainly used for exit view code behind cleanup
        /// </summary>
        /// <param name="type">a BaseEntity that has implemented HasBeenUpdated</param>
        public void SignalEntityAsUpdated(Type type)
        {
            // The type match is exact, so a subtype of OrderTransaction or Project matches neither
            // branch and nothing is refreshed. Each branch asks its manager for a fresh timestamp
            // and writes it to both the clone and the cached copy, so the cached copy does not
            // keep the old value.
            if (type == typeof(OrderTransaction))
            {
                // The manager's return value is cast to SqlBinary before it is stored, because
                // TimeStamp is held in that form on the entity.
                _clonedCurrentOrderTransaction.TimeStamp = (SqlBinary)_orderTransactionManagerBC.UpdateTransactionTimeStamp(_clonedCurrentOrderTransaction.Id);
                _cachedCurrentOrderTransaction.TimeStamp = _clonedCurrentOrderTransaction.TimeStamp;
            }
            else if (type == typeof(Project))
            {
                _clonedSelectedEntity.TimeStamp = (SqlBinary)_projectManagerBC.UpdateProjectTimeStamp(_clonedSelectedEntity.Id);
                _cachedCurrentProject.TimeStamp = _clonedSelectedEntity.TimeStamp;
            }
        }

        /// <summary>
        /// Recomputes the clone's total price with the shared PricingEngine and saves the clone. It
        /// then mirrors the clone's timestamp onto the cached transaction, so both copies agree
        /// after the update.
        /// </summary>
        public void UpdateStructureTotalPrice()
        {
            _orderTransactionManagerBC.SetTotalPriceForStructureRecost(PricingEngine, _clonedCurrentOrderTransaction);
            _orderTransactionManagerBC.Update(_clonedCurrentOrderTransaction);
            // This copy has to come after Update, because it reads whatever timestamp the clone
            // holds once the save has finished.
            _cachedCurrentOrderTransaction.TimeStamp = _clonedCurrentOrderTransaction.TimeStamp;
        }

        /// <summary>
        /// Returns null when the id belongs to neither an existing clone nor the cached project's
        /// transactions.
        /// </summary>
        private OrderTransaction GetClonedOrderTransaction(Guid transactionsId)
        {
            // Existing clones win, so repeated calls for one id share a single working instance
            // and keep its unsaved edits.
            var clonedTransaction = _orderTransactionManagerBC.ClonedOrderTransactions.FirstOrDefault(cot => cot.Id == transactionsId);
            if (clonedTransaction != null)
                return clonedTransaction;

            var orderTransaction = _cachedCurrentProject.OrderTransactions.FirstOrDefault(cot => cot.Id == transactionsId);
            if (orderTransaction == null)
                return null;

            // A shallow-loaded transaction is filled in before cloning; otherwise the clone would
            // copy only the partial data.
            if (orderTransaction.ShallowLoaded)
                _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(orderTransaction);

            clonedTransaction = (OrderTransaction)orderTransaction.Clone();
            // Registering the clone lets the first lookup find it on the next call instead of
            // cloning again.
            _orderTransactionManagerBC.AddToClonedOrderTransactions(clonedTransaction);

            return clonedTransaction;
        }

        /// <summary>
        /// Returns a ResultInfo from whichever branch ran; every branch assigns result, so the
        /// checks after the switch always have a value.
        /// </summary>
        ResultInfo SaveGroup()
        {
            Log.Trace("ProjectsController.SaveGroup|start|");
            // These two flags record a change to the group's selection list and are passed on to
            // ProcessTriggers; only the structure-group path can set them.
            bool groupTypeSet = false, groupTypeChanged = false;
            ResultInfo result = null;
            // History records are gathered once and handed to whichever save method the switch
            // picks.
            var historyRecords = GetHistoryRecords();

            // The case order matters: project, invoice and supplier groups have their own save
            // calls. Any other entity falls to the default path, which casts it to Group, so the
            // selected entity must be a Group there.
            switch (_clonedSelectedEntity)
            {
                case ProjectGroup projectGroup:
                    result = new ResultInfo(_groupManagerBC.SaveProjectGroup(projectGroup, historyRecords));
                    break;

                case InvoiceGroup invoiceGroup:
                    result = new ResultInfo(_groupManagerBC.SaveInvoiceGroup(invoiceGroup, _clonedCurrentOrderTransaction, historyRecords));
                    break;

                case SupplierGroup supplierGroup:
                    result = new ResultInfo(_groupManagerBC.SaveSupplierGroup(supplierGroup, _clonedCurrentOrderTransaction, historyRecords));
                    break;

                default:
                    bool supplierStructureChanged;
                    bool childSupplyChanged;

                    var saveResult= new List<BrokenRule>();

                    var groupCache    = _entityCacheFactory.GetCache<Group>();
                    var structureGroup = (Group)_clonedSelectedEntity;

                    // The cached copy serves as the before-save state. If the group is not cached
                    // or is not a StructureGroup, originalGroup is null and change detection is
                    // skipped.
                    var originalGroup = groupCache.GetValue(structureGroup.Id) as StructureGroup;

                    EntityCategoryChangingEventArgs args = null;

                    // Clearing first means ProcessTriggers sees only the calendar changes found
                    // during this save.
                    _calendarChanges.Clear();

                    if (originalGroup is not null)
                    {
                        var sg = (StructureGroup)structureGroup;
                        var oSelectionListsID = originalGroup.SelectionListsId;
                        var sgSelectionListsId = sg.SelectionListsId;

                        // A differing selection list publishes EntityCategoryChangingEvent before
                        // the save, and args is kept for later. Example: original null and new 5
                        // sets groupTypeSet; original 3 and new 5, or original 3 and new null,
                        // sets groupTypeChanged.
                        if (oSelectionListsID != sgSelectionListsId)
                        {
                            args = new EntityCategoryChangingEventArgs(originalGroup.Id, _shellId);
                            _eventAggregator.GetEvent<EntityCategoryChangingEvent>().Publish(args);

                            if (!originalGroup.SelectionListsId.HasValue)
                                groupTypeSet = true;
                            else
                                groupTypeChanged = true;
                        }
                      
                        // Compares the clone's scheduling units with the cached ones and fills
                        // _calendarChanges for ProcessTriggers.
                        GetCalendarDataChanges(sg.SchedulingUnitsCollection, originalGroup.SchedulingUnitsCollection);
                    }

                    Guid parentId;
                    long parentDatabaseId;

                    // A subgroup is saved under its parent's parent: the parent group is looked up
                    // in the cache, and its ParentId and container database id are used. If the
                    // parent is not cached, the subgroup's own container id and database id are
                    // used instead.
                    if (structureGroup.GroupType == GroupType.Subgroup)
                    {
                        var pp = groupCache.GetValue(structureGroup.ParentId);
                        parentId = pp?.ParentId ?? structureGroup.GroupContainerId;
                        parentDatabaseId = pp?.GroupContainerDbId ?? structureGroup.GroupContainerDbId;
                    }
                    else
                    {
                        parentId = structureGroup.ParentId;
                        parentDatabaseId = structureGroup.GroupContainerDbId;
                    }

                    // SaveStructureGroup returns broken rules, so an empty list means the save
                    // succeeded. Its two out flags drive the banding-pack refresh and the returned
                    // ResultInfo.
                    saveResult.AddRange(_groupManagerBC.SaveStructureGroup(structureGroup, null, parentId, parentDatabaseId, _clonedCurrentOrderTransaction, historyRecords, out supplierStructureChanged, out childSupplyChanged));

                    //update the production packaging banding packs.
                    if (saveResult.Count == 0)
                    {
                        // After a production-packaging save that changed supplier structure, the
                        // refreshed parent structure's banding packs are copied from the cache
                        // into the clone's matching structure. Without this, the clone would still
                        // show the old packs. The copy is skipped if either structure is missing.
                        if (supplierStructureChanged && structureGroup.GroupType == GroupType.ProductionPackaging)
                        {
                            var parentStructure = _clonedCurrentOrderTransaction.Structures.FirstOrDefault(s => s.Id == parentId);
                            var refreshedParentStructure = _entityCacheFactory.GetCache<Structure>().GetValue(parentId);
                            if (parentStructure != null && refreshedParentStructure != null)
                                CloningHelper.CopyListElements(refreshedParentStructure.BandingPackCollection, parentStructure.BandingPackCollection);
                        }
                        else if (structureGroup.GroupType is GroupType.Fabrication)
                        {
                            // A successful fabrication group save publishes an alert refresh keyed
                            // by the group's ParentId.
                            _eventAggregator
                                .GetEvent<RefreshEntitiesNotIncludedInProductionGroupsAlertEvent>()
                                .Publish(new(structureGroup.ParentId));
                        }
                    }

                    if (args != null)
                    {
                        // The same args object published before the save is updated in place and
                        // marked canceled when the save produced broken rules. Handlers that keep
                        // a reference to it can see whether the category change went through.
                        args.IsCanceled = saveResult.Count > 0;
                    }

                    // childSupplyChanged is carried in the result so callers can react to supply
                    // changes in child entities.
                    result = new ResultInfo(saveResult, childSupplyChanged);

                    if (!result.HasError)
                    {
                        // The busy cursor is shown while triggers run, and the finally block
                        // clears it even if a trigger throws.
                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
                        try
                        {
                            // Only the group-type flags are passed; every customer, contact,
                            // address and category flag is false. Calendar triggers can still
                            // fire, because ProcessTriggers checks _calendarChanges on its own.
                            ProcessTriggers(groupTypeSet, groupTypeChanged, false, false, false, false, false, false, false, false, false, false, false);                    
                        }
                        finally
                        {
                            System.Windows.Input.Mouse.OverrideCursor = null;
                        }
                    }
                    break;
            }

            // Trip rollups are recomputed from the cached order transaction, not the clone, after
            // any successful branch, including the project, invoice and supplier group saves.
            if (!result.HasError) UpdateTripRollupValues(_cachedCurrentOrderTransaction);

            Log.Debug($"ProjectsController.SaveGroup|finish|HasError={result?.HasError}");
            return result;
        }

        /// <summary>
        /// Each flag pair enables one trigger group. The contact and address groups cast
        /// _clonedSelectedEntity to OrderTransaction or Structure, so callers must set only flags
        /// that match the selected entity's type. A PricingChangedEvent is published at the end
        /// whether or not any trigger ran.
        /// </summary>
        void ProcessTriggers(bool groupTypeSet,
                             bool groupTypeChanged,
                             bool customerChanged,
                             bool otContactSet,
                             bool otContactChanged,
                             bool otAddressSet,
                             bool otAddressChanged,
                             bool strContactSet,
                             bool strContactChanged,
                             bool strAddressSet,
                             bool strAddressChanged,
                             bool structureCategorySet,
                             bool structureCategoryChanged)
        {
            Log.Trace("ProjectsController.ProcessTriggers|start|");
            if (groupTypeSet || groupTypeChanged)
            {
                _groupManagerBC.ProcessGroupTypeTriggers(_clonedSelectedEntity,
                                                         _reportingSelectionApi,
                                                         _reportingContextBuilder,
                                                         groupTypeSet,
                                                         groupTypeChanged,
                                                         _eventAggregator);
            }

            if (structureCategorySet || structureCategoryChanged)
            {
                _structureManagerBC.ProcessStructureCategoryTriggers(_clonedSelectedEntity,
                                                                     _reportingSelectionApi,
                                                                     _reportingContextBuilder,
                                                                     structureCategorySet,
                                                                     structureCategoryChanged,
                                                                     _eventAggregator);
            }

            // Calendar triggers run whenever the list is non-empty. The list is filled by
            // GetCalendarDataChanges during SaveGroup and survives until the next SaveGroup clears
            // it.
            if (_calendarChanges.Any())
            {
                _schedulingUnitManagerBC.ProcessCalendarTypeTriggers(_clonedSelectedEntity,
                                                                     _reportingSelectionApi,
                                                                     _reportingContextBuilder,
                                                                     _calendarChanges,
                                                                     _eventAggregator);
            }

            if (customerChanged)
            {
                // The customer's name is looked up by id and passed as the trigger value. The set
                // flag is false, so a customer change is always treated as a change, not a first
                // assignment.
                var customer = _companyProfileManagerBC.Get(((OrderTransaction)_clonedSelectedEntity).CustomerId);
                _assignedContactManagerBC.ProcessDataTypeTriggers(_clonedSelectedEntity,
                                                                  BusinessObjectType.OrderTransaction,
                                                                  ((OrderTransaction)_clonedSelectedEntity).Reference,
                                                                  _reportingSelectionApi,
                                                                  _reportingContextBuilder,
                                                                  false,
                                                                  customerChanged,
                                                                  CalendarTypeTriggerOptions.DefaultCustomer,
                                                                  customer.Name,
                                                                  _eventAggregator);
            }

            if (otContactSet || otContactChanged)
            {
                // The primary contact's full name is used when there is one; otherwise the trigger
                // gets an empty string.
                var associatedContactName = ((OrderTransaction)_clonedSelectedEntity).AssignedContacts.FirstOrDefault(ac => ac.IsPrimary)?.Contact?.FullName ?? String.Empty;
                _assignedContactManagerBC.ProcessDataTypeTriggers(_clonedCurrentOrderTransaction,
                                                                  BusinessObjectType.OrderTransaction,
                                                                  ((OrderTransaction)_clonedSelectedEntity).Reference,
                                                                  _reportingSelectionApi,
                                                                  _reportingContextBuilder,
                                                                  otContactSet,
                                                                  otContactChanged,
                                                                  CalendarTypeTriggerOptions.PrimaryContact,
                                                                  associatedContactName,
                                                                  _eventAggregator);
            }

            if (strContactSet || strContactChanged)
            {
                // Same lookup as the order-transaction contact, but on the structure's assigned
                // contacts, with the StructureAssociatedContact option.
                var associatedContactName = ((Structure)_clonedSelectedEntity).AssignedContacts.FirstOrDefault(ac => ac.IsPrimary)?.Contact?.FullName ?? String.Empty;
                _assignedContactManagerBC.ProcessDataTypeTriggers(_clonedSelectedEntity,
                                                                  BusinessObjectType.Structure,
                                                                  ((Structure)_clonedSelectedEntity).Reference,
                                                                  _reportingSelectionApi,
                                                                  _reportingContextBuilder,
                                                                  strContactSet,
                                                                  strContactChanged,
                                                                  CalendarTypeTriggerOptions.StructureAssociatedContact,
                                                                  associatedContactName,
                                                                  _eventAggregator);
            }

            if (otAddressSet || otAddressChanged)
            {
                var jobSiteFormattedAddress = string.Empty;

                // Only the first postal address is used, formatted as street then city. For
                // example, street "12 Main St" and city "Springfield" give "12 Main St,
                // Springfield". With no address the value stays empty.
                var address = ((OrderTransaction)_clonedSelectedEntity).JobSiteInfo.PostalAddresses.FirstOrDefault();
                if(address is not null)
                {
                    jobSiteFormattedAddress = $"{address.Street}, {address.City}";
                }

                _jobSiteInfoManagerBC.ProcessDataTypeTriggers(_clonedSelectedEntity,
                                                              BusinessObjectType.OrderTransaction,
                                                              ((OrderTransaction)_clonedSelectedEntity).Reference,
                                                              _reportingSelectionApi,
                                                              _reportingContextBuilder,
                                                              otAddressSet,
                                                              otAddressChanged,
                                                              CalendarTypeTriggerOptions.JobSiteAddress,
                                                              jobSiteFormattedAddress,
                                                              _eventAggregator);
            }

            // Mirrors the job-site address trigger for a structure, but uses the SpecificAddress
            // option and BusinessObjectType.Structure.
            if (strAddressChanged || strAddressSet)
            {
                var jobSiteFormattedAddress = string.Empty;

                var address = ((Structure)_clonedSelectedEntity).JobSiteInfo.PostalAddresses.FirstOrDefault();
                if (address is not null)
                {
                    jobSiteFormattedAddress = $"{address.Street}, {address.City}";
                }

                _jobSiteInfoManagerBC.ProcessDataTypeTriggers(_clonedSelectedEntity,
                                                              BusinessObjectType.Structure,
                                                              ((Structure)_clonedSelectedEntity).Reference,
                                                              _reportingSelectionApi,
                                                              _reportingContextBuilder,
                                                              strAddressSet,
                                                              strAddressChanged,
                                                              CalendarTypeTriggerOptions.SpecificAddress,
                                                              jobSiteFormattedAddress,
                                                              _eventAggregator);
            }

            // The pricing event names the current order transaction and this shell, so listeners
            // can refresh prices after any trigger processing.
            var pricingArgs = new PricingChangedEventArgs(this, _clonedCurrentOrderTransaction.Id, _shellId);
            _eventAggregator.GetEvent<PricingChangedEvent>().Publish(pricingArgs);
            Log.Debug("ProjectsController.ProcessTriggers|finish|");
        }

        private void UpdateTripRollupValues(OrderTransaction entity)
        {
            Log.Trace("ProjectsController.UpdateTripRollupValues|start|");
            // Collects the database ids of scheduling units from the transaction, its structures,
            // their groups and their items; units without a DatabaseId are left out. Duplicates
            // are not removed.
            var unsavedSchedulingUnitIds = entity.SchedulingUnitsCollection
                                                .Concat(entity.Structures.SelectMany(s => s.SchedulingUnitsCollection))
                                                .Concat(entity.Structures.SelectMany(s => s.Groups.SelectMany(g => g.SchedulingUnitsCollection)))
                                                .Concat(entity.Structures.SelectMany(s => s.Items.SelectMany(i => i.SchedulingUnitsCollection)))
                                                .Where(x => x.DatabaseId.HasValue)
                                                .Select(x => x.DatabaseId.Value)
                                                .ToList();

            // Trips are fetched and their rollups recomputed only when the scheduled-entity
            // manager reports that some of these units are on trips.
            if (_scheduledEntityManagerBC.EntitiesAreOnTrips(unsavedSchedulingUnitIds))
            {
                IList<Trip> tripsOnProject = _tripManagerBC.GetTripsByScheduledEntitiesId(unsavedSchedulingUnitIds);

                _tripManagerBC.UpdateRollupValues(tripsOnProject);
            }

            Log.Debug("ProjectsController.UpdateTripRollupValues|finish|");
        }
    }
}
