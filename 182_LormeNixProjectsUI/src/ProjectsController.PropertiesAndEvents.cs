/*
 * Exposes the controller's view of the current selection, resolved against a cloned copy of the
 * current order transaction, along with facility choice lists, shell and tree notification events,
 * teardown and permission lookups. Most members read _cachedSelectedObject or
 * _clonedCurrentOrderTransaction. GetClonedEntity walks the clone's structures, sets, options,
 * items and groups to find the counterpart of a cached entity. Each lookup also registers the
 * clone with the order transaction manager, and Cleanup removes it from that list again. Cleanup
 * also unsubscribes the aggregator handlers and disposes the container before forcing a compacting
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.CommonLibrary;
using LormeNix.Common.BusinessEntities.Defaults;
using LormeNix.Common.BusinessEntities.Validation;
using LormeNix.Common.BusinessManagers.ApplicationSettingsBC;
using LormeNix.Common.Resources;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Messages;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources.ControlResources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Entity.UOW;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Events;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.BusinessEntities;
using LormeNix.Management.BusinessEntities.SecurityFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Events;
using LormeNix.Management.Common.UI.Interfaces;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Security;
using LormeNix.Management.Settings;
using LormeNix.Materials.View;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModelApp.Interfaces.Infrastructure;
using LormeNix.ModelApp.Interfaces.Jobs;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Costs;
using LormeNix.ProjectManagement.BusinessEntities.CustomerUnits;
using LormeNix.ProjectManagement.BusinessEntities.DesignToolProxy;
using LormeNix.ProjectManagement.BusinessEntities.Exports;
using LormeNix.ProjectManagement.BusinessEntities.Financials;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Jobs;
using LormeNix.ProjectManagement.BusinessEntities.Parts;
using LormeNix.ProjectManagement.BusinessEntities.Pricing;
using LormeNix.ProjectManagement.BusinessEntities.Products;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Projects;
using LormeNix.ProjectManagement.BusinessEntities.QuoteAndOrganization.QuoteContacts;
using LormeNix.ProjectManagement.BusinessEntities.QuoteAndOrganization.QuoteSiteAddresses;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoint;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Connectors;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Jobs;
using LormeNix.ProjectManagement.BusinessManagers.Pricing;
using LormeNix.ProjectManagement.BusinessManagers.Products;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources.Fields;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.View.Projects;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.UI.BusinessLogic;
using LormeNix.SortEngine;
using Prism.Events;
using Prism.Regions;
using Unity;
using Unity.Exceptions;

namespace LormeNix.Projects.UI;

public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer, IShellController,
                                               ISelectionContainer, INotifyPropertyChanged, ITrackingPointAssociateNameResolver
{
    /// <summary>
    /// Not stored: each read calls GetClonedEntity again, so it is null until a clone of the
    /// current order transaction exists. Each read also re-registers that clone with the manager.
    /// </summary>
    public BaseEntity ClonedSelectedEntity => GetClonedEntity(_cachedSelectedObject as BaseEntity);

    /// <summary>
    /// Returns the backing list itself rather than a copy, so callers see and can change the
    /// controller's own collection.
    /// </summary>
    public List<TransactionMultiQuote> ActiveTransactionMultiQuotes => _activeTransactionMultiQuotes;

    /// <summary>
    /// This is the Multiquote that has been selected on the properties tab of the items/structure/set special cost screen
    /// </summary>
    public List<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.MultiQuote> ActiveMultiQuotes => _activeMultiQuotes;

    public bool HasMultipleFacilities => _hasMultipleFacilities;

    /// <summary>
    ///     This is only true when the user is creating a new group,
    /// </summary>
    public bool CreatingNewGroup { get; set; }

    public string SelectedLibrary { get; set; }

    /// <summary>
    /// Builds the design facility choices from the cached list. It adds the selected entity's own
    /// design facility when that facility is missing from the list, so a bound combo box can still
    /// show the current value. The extra facility is fetched from _facilityManagerBC on every read,
    /// and Concat leaves the cached list unchanged.
    /// </summary>
    public IEnumerable<IdValuePair> AvailableDesignFacilities
    {
        get
        {
            Facility availableFacility = null;

            if (_cachedSelectedObject is IFacilityRelatableEntity facilityRelatable)
            {
                // SingleOrDefault yields null when there is no design relation and throws when
                // there are two or more, so at most one relation per type is expected.
                var facility = facilityRelatable.FacilityRelations.SingleOrDefault(fr => fr.RelationType == FacilityTypes.Design);
                // Checks by id: a facility already in the list is not fetched or added a second
                // time.
                if (facility != null && !_availableDesignFacilities.Exists(f => f.Id == facility.FacilityId))
                {
                    availableFacility = _facilityManagerBC.Get(facility.FacilityId);
                }
            }

            return availableFacility != null
                ? _availableDesignFacilities.Concat(new List<IdValuePair> { new IdValuePair(availableFacility.Id, availableFacility.Name) })
                : _availableDesignFacilities;
        }
    }

    /// <summary>
    /// Manufacturing counterpart of AvailableDesignFacilities with the same steps. The selected
    /// entity's manufacturing facility is appended when the cached list lacks it, and the list is
    /// returned as is when the selection has no such relation or is not facility-relatable.
    /// </summary>
    public IEnumerable<IdValuePair> AvailableManufacturingFacilities
    {
        get
        {
            Facility availableFacility = null;

            if (_cachedSelectedObject is IFacilityRelatableEntity facilityRelatable)
            {
                var facility = facilityRelatable.FacilityRelations.SingleOrDefault(fr => fr.RelationType == FacilityTypes.Manufacturing);
                if (facility != null && !_availableManufacturingFacilities.Exists(f => f.Id == facility.FacilityId))
                {
                    availableFacility = _facilityManagerBC.Get(facility.FacilityId);
                }
            }

            return availableFacility != null
                ? _availableManufacturingFacilities.Concat(new List<IdValuePair> { new IdValuePair(availableFacility.Id, availableFacility.Name) })
                : _availableManufacturingFacilities;
        }
    }

    /// <summary>
    /// Shipping counterpart of AvailableDesignFacilities, using FacilityTypes.Shipping and
    /// _availableShippingFacilities, with the same fetch-and-append rule for a facility missing
    /// from the list.
    /// </summary>
    public IEnumerable<IdValuePair> AvailableShippingFacilities
    {
        get
        {
            Facility availableFacility = null;

            if (_cachedSelectedObject is IFacilityRelatableEntity facilityRelatable)
            {
                var facility = facilityRelatable.FacilityRelations.SingleOrDefault(fr => fr.RelationType == FacilityTypes.Shipping);
                if (facility != null && !_availableShippingFacilities.Exists(f => f.Id == facility.FacilityId))
                {
                    availableFacility = _facilityManagerBC.Get(facility.FacilityId);
                }
            }

            return availableFacility != null
                ? _availableShippingFacilities.Concat(new List<IdValuePair> { new IdValuePair(availableFacility.Id, availableFacility.Name) })
                : _availableShippingFacilities;
        }
    }

    /// <summary>
    /// Null both when no clone can be resolved and when the cloned entity does not implement
    /// IFileAttachable.
    /// </summary>
    public IFileAttachable SelectedFileAttachableEntity => ClonedSelectedEntity as IFileAttachable;

    public event EventHandler<SelectedItemChangedEventArgs> SelectedObjectChanged;

    /// <summary>
    ///     A release event to tell the shell controller that there is a change to the current level.
    /// </summary>
    public event EventHandler<EventArgs> CurrentLevelDataHasChanged;

    /// <summary>
    ///     This is raised once all data has been committed to database for consumption by any parties who are interested.
    /// </summary>
    public event EventHandler<ResultInfo> CurrentLevelSaved;

    /// <summary>
    ///     Release event notifiying that the multi quote has been saved
    /// </summary>
    public event EventHandler<bool> MultiQuoteSaved;

    /// <summary>
    ///     Release event notifying that the shell should refresh the tree view because the
    ///     selected item is required but does not exist.
    /// </summary>
    public event EventHandler RefreshTree;

    /// <summary>
    /// Alert the projects shell contoller that we need to isolate the selected tree node. 
    /// Clone the selecteditem and everything above it for shelly goodness later. 
    /// Refresh Tree.
    /// Raise selected object changed.
    /// </summary>
    public event EventHandler<Guid> SetCurrentTreeNode;

    /// <summary>
    /// Maps an entity, usually a cached or selected one, to the matching instance inside a cloned
    /// order transaction, so edits go to the clone rather than the cached object. Returns null when
    /// no current clone exists, when the entity type is not handled, or when no match is found.
    /// </summary>
    public BaseEntity GetClonedEntity(BaseEntity entity)
    {
        if (_clonedCurrentOrderTransaction == null)
        {
            return null;
        }

        Log.Trace(string.Format("ProjectsController.GetClonedEntity|Getting cloned entity|Entity={0}", entity));

        // Called on every lookup, before any match is tried, so the current clone is registered
        // with the manager even when the result is null.
        _orderTransactionManagerBC.AddToClonedOrderTransactions(_clonedCurrentOrderTransaction);

        switch (entity)
        {
            case OrderTransaction entityAsOrderTransaction:
                // The current clone is returned directly. Other transactions are resolved through
                // GetClonedOrderTransaction.
                if (entityAsOrderTransaction.Id == _clonedCurrentOrderTransaction.Id)
                {
                    return _clonedCurrentOrderTransaction;
                }

                return GetClonedOrderTransaction(entityAsOrderTransaction.Id);
            case Structure entityAsStructure:
                // Structures of the current transaction are found inside the clone. Structures of
                // another transaction are searched in that transaction's clone, and the result is
                // null if it has none.
                if (entityAsStructure.TransactionsId == _clonedCurrentOrderTransaction.Id)
                {
                    return GetStructure(_clonedCurrentOrderTransaction, entity.Id);
                }

                var cachedStructure = entityAsStructure;
                var cachedOrderTransaction = GetClonedOrderTransaction(cachedStructure.TransactionsId);
                return cachedOrderTransaction?.GetStructures().FirstOrDefault(s => s.Id == cachedStructure.Id);
            case Set cachedSet:
                // Sets are looked up only under the current clone's structures, never in another
                // transaction.
                var parentStructure = GetStructure(_clonedCurrentOrderTransaction, cachedSet.StructureId);
                if (parentStructure == null)
                {
                    return null;
                }

                // A top-level set is found directly among the structure's sets. A nested set goes
                // through GetSubSet with its parent set id, so SetParentId must have a value
                // whenever IsChildOfStructure is false.
                return cachedSet.IsChildOfStructure
                    ? GetSet(parentStructure.Sets, cachedSet.Id)
                    : GetSubSet(parentStructure.Sets, cachedSet.SetParentId.Value, cachedSet.Id);
            case Item cachedItem:
                var parentStructureForItem = GetStructure(_clonedCurrentOrderTransaction, cachedItem.StructureId);

                if (parentStructureForItem == null)
                {
                    return null;
                }

                Item item = null;
                // A piece is a component item nested under another component item. It is reached
                // by first finding its parent item, then searching the parent's
                // ComponentItemsCollection.
                var cachedPiece = cachedItem.ItemType == ItemAndPieceType.Component && ((ComponentItem)cachedItem).IsChildOfComponentItem;

                // Example: a piece whose Id is P and ParentId is C is searched for as item C, and
                // P is picked out at the end.
                var itemId = cachedPiece ? cachedItem.ParentId : cachedItem.Id;
                // The structure, set and option checks run in that order, and each match replaces
                // the previous one, so when several flags are set the last matching container
                // decides.
                if (cachedItem.IsChildOfStructure)
                {
                    item = parentStructureForItem.Items.FirstOrDefault(i => i.Id == itemId);
                }

                if (cachedItem.IsChildOfSet)
                {
                    var set = GetSubSet(parentStructureForItem.Sets, cachedItem.SetId.Value);
                    if (set != null)
                    {
                        item = set.Items.FirstOrDefault(i => i.Id == itemId);
                    }
                }

                if (cachedItem.IsChildOfOption)
                {
                    var opt = GetSubOption(parentStructureForItem.Options, cachedItem.OptionId.Value);
                    if (opt != null)
                    {
                        item = opt.Items.FirstOrDefault(i => i.Id == itemId);
                    }
                }

                // If no container produced an item, the null-conditional yields null instead of
                // searching pieces.
                return cachedPiece
                    ? ((ComponentItem)item)?.ComponentItemsCollection.FirstOrDefault(c => c.Id == cachedItem.Id)
                    : item;
            case Group cachedGroup:
                Group group = null;
                Structure parentStructureForGroup = null;
                // Delivery and production groups sit on a structure named by GroupContainerId.
                // Invoice and supplier groups sit on the transaction itself. Any other group type
                // falls through with group still null.
                switch (cachedGroup.GroupType)
                {
                    case GroupType.Delivery:
                        parentStructureForGroup = GetStructure(_clonedCurrentOrderTransaction, cachedGroup.GroupContainerId);
                        group = parentStructureForGroup?.DeliveryGroups.FirstOrDefault(d => d.Id == entity.Id);
                        break;
                    case GroupType.BandingPack:
                        // A banding pack is first looked for under a structure whose id is its
                        // ParentId. If no such structure exists, ParentId is treated as the id of
                        // a parent group.
                        parentStructureForGroup = GetStructure(_clonedCurrentOrderTransaction, cachedGroup.ParentId);
                        if (parentStructureForGroup != null)
                        {
                            group = parentStructureForGroup.BandingPackCollection.FirstOrDefault(d => d.Id == entity.Id);
                        }
                        else
                        {
                            // The parent group comes from the entity cache and is cloned through a
                            // recursive call. The pack is then taken from the clone's GroupItems,
                            // so the parent group must resolve to a non-null clone.
                            var gr = _entityCacheFactory.GetCache<Group>().GetValue(cachedGroup.ParentId);
                            group = ((Group)GetClonedEntity(gr)).GroupItems.OfType<BandingPack>()
                                .FirstOrDefault(b => b.Id == cachedGroup.Id);
                        }

                        break;
                    case GroupType.Production:
                        parentStructureForGroup = GetStructure(_clonedCurrentOrderTransaction, cachedGroup.GroupContainerId);
                        group = parentStructureForGroup?.ProductionGroups.FirstOrDefault(d => d.Id == entity.Id);
                        break;
                    case GroupType.Invoice:
                        group = _clonedCurrentOrderTransaction.InvoiceGroups.FirstOrDefault(d => d.Id == entity.Id);
                        break;
                    case GroupType.SupplierGroup:
                        group = _clonedCurrentOrderTransaction.SupplierGroups.FirstOrDefault(d => d.Id == entity.Id);
                        break;
                }

                return group;
        }

        return null;
    }

    /// <summary>
    /// Tears the controller down. The level is unlocked and the last closed entity recorded first,
    /// while the project data is still cached. The project is then flushed and the clone is dropped
    /// from the manager's list that GetClonedEntity adds to. Only after that are the event handlers
    /// detached and the views, container and fields disposed.
    /// </summary>
    public void Cleanup()
    {
        Log.Trace("ProjectsController.Cleanup|start|");

        UnlockLevel();

        SaveLastClosedEntityInformation();
        FlushProjectFromCache();
        // Undoes the registration made by every GetClonedEntity call, so the manager no longer
        // keeps this clone alive.
        _orderTransactionManagerBC.ClonedOrderTransactions.Remove(_clonedCurrentOrderTransaction);

        // Each handler subscribed through the aggregator is removed, so published events stop
        // reaching this controller after disposal.
        _eventAggregator.GetEvent<SelectedItemChangedEvent>()
            .Unsubscribe(ConfigureMainWorkingArea);
        _eventAggregator.GetEvent<PricingSavedOnImportSyncEvent>()
            .Unsubscribe(RefreshCloneEvent);
        _eventAggregator.GetEvent<StructureImportedModelEvent>()
            .Unsubscribe(UpdateModelSavedDateTimeForLinkedStructures);
        _eventAggregator.GetEvent<NotifyProjectControllersOfModelSavedEvent>()
            .Unsubscribe(ModelSaved);
        _eventAggregator.GetEvent<EntityArchivedPurgedOrRestoredEvent>()
            .Unsubscribe(EntityArchivedPurgedOrRestored);
        _eventAggregator.GetEvent<DataChangedEvent>()
           .Unsubscribe(OnDataChangedByTrigger);

        PresentationManager.DeactivateLoadedViews(_mainWorkingRegion);
        _container.Dispose();
        DisposeFields();

        // CompactOnce applies to the next blocking full collection only. The GC.Collect(2) that
        // follows is that collection, so the large object heap is compacted once after the
        // project's data is released.
        GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
        GC.Collect(2);

        Log.Debug("ProjectsController.Cleanup|finish|");
    }


    /// <summary>
    /// This will return the privilege that the current user has for the <see cref="ProjectManagementPermission"/>
    /// for the given facility.
    /// If the facility is null, the Active Organization is used.
    /// </summary>
    /// <param name="permission">the permission</param>
    /// <param name="facility"> The facility</param>
    /// <returns>the privilege</returns>
    public static Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Facility facility)
    {
        // Passes a null facility through as a null id instead of dereferencing it.
        return SecurityLogicAPI.GetCurrentUserPrivilege(permission, facility?.Id);
    }

    /// <summary>
    /// This will return the privilege that the current user has for the <see cref="ProjectManagementPermission"/>
    /// for the given facility.
    /// </summary>
    /// <param name="permission">the permission</param>
    /// <param name="facilityId">the facility id</param>
    /// <returns>the privilege</returns>
    public Privilege GetCurrentUserPrivilege(ProjectManagementPermission permission, Guid facilityId)
    {
        // Unlike the static overload, this always sends a concrete facility id.
        return SecurityLogicAPI.GetCurrentUserPrivilege(permission, facilityId);
    }


    /// <summary>
    /// Discards the out result of the full overload, keeping only the success flag.
    /// </summary>
    public bool ExecuteShellSave(bool selectionChanged = false)
    {
        return ExecuteShellSave(selectionChanged, out _);
    }
}
