/*
 * Turns a tree-view selection change in the projects shell into a rebuilt main working area.
 * ConfigureMainWorkingArea resolves the selected node to an entity through _openEntityMapper, or
 * hands it off with OpenEntityEvent. It then tears down the current views, refreshes the cached
 * order transaction and project, clones the selection and loads views for it. After that it keeps
 * the per-shell project map, ribbon groups and category event in step, starts delivery-group
 * auto-population and raises SelectedObjectChanged. The _isAutoPopulatingSdg flag is shared with
 * CheckStatusOfAutoPopulateDeliveryGroups, so tree-item selection events raised while delivery
 * groups are being created are ignored.
 */
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Shared;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Shell.Ribbons;
using LormeNix.Projects.UI.Shell.TreeView;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Projects.UI
{
    /// <summary>This defines the Projects Application Shell controller, with inherent logic to be shared across the projects.</summary>
    public sealed partial class ProjectsController : IProjectsController, ICleanupable, IFileAttachableContainer, IShellController, ISelectionContainer, INotifyPropertyChanged, ITrackingPointAssociateNameResolver
    {
        #region Event Handlers

        #region Tree Node Selection changed

        /// <summary> Configure working area based on requested node </summary>
        /// <param name="args"> arguments associated with tree view selection change </param>
        private void ConfigureMainWorkingArea(SelectedItemChangedEventArgs args)
        {
            // treeViewItemArgs is non-null only when args is a
            // SelectedTreeViewItemChangedEventArgs; that is what counts as a tree refresh here,
            // and it later supplies OldDataProcessedChanges.
            var treeViewItemArgs = args as SelectedTreeViewItemChangedEventArgs;
            var comingFromItemTreeRefresh = treeViewItemArgs != null;
            // While CheckStatusOfAutoPopulateDeliveryGroups is creating delivery groups, selection
            // events of this kind are dropped, so the working area is not rebuilt in the middle of
            // that work.
            if (_isAutoPopulatingSdg && comingFromItemTreeRefresh)
            {
                return;
            }
            Mouse.OverrideCursor = Cursors.Wait;
            Log.Debug("ProjectsController.ConfigureMainWorkingArea|start|");

            try
            {
                // Only a node that carries both an id and an entity name is resolved to an entity
                // here; otherwise args.Data is used as it arrives.
                if (args.SelectedEntityId != null && args.SelectedEntityName != null)
                {
                    BaseEntity newEntityFromTreeView = null;
                    // A CctQuote project that has a master project is redirected here, so the
                    // lookup below resolves the master project instead.
                    args = SetArgsForTractQuote(args);
                    // An entity name with no mapper entry is published as OpenEntityEvent and the
                    // method returns; the finally block still clears the cursor, but the import,
                    // garbage collection and finish log below are skipped.
                    if (this._openEntityMapper.ContainsKey(args.SelectedEntityName))
                    {
                        // Both id casts assume the args carry values; the mapper receives the
                        // transaction from Data only when Data is an OrderTransaction, and null
                        // otherwise.
                        newEntityFromTreeView = this._openEntityMapper[args.SelectedEntityName]((Guid)args.SelectedEntityId, (long)args.SelectedEntityDatabaseId, args.Data as OrderTransaction);
                    }
                    else
                    {
                        _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>((Guid)args.SelectedEntityId, (long)args.SelectedEntityDatabaseId), args.SelectedEntityName, _shellId));
                        return;
                    }

                    // A null result from the mapper is treated as a deleted entity: the user is
                    // told, and the sending gadget is refreshed.
                    if (newEntityFromTreeView == null)
                    {
                        ShowErrorMessage(args.Sender, args.SelectedEntityName);
                        return;
                    }
                    else
                    {
                        // Selecting an InvoiceGroup node whose data is not yet an InvoiceGroup
                        // marks the entity as switched.
                        if (args.SelectedEntityName == "InvoiceGroup" && !(args.Data is InvoiceGroup))
                        {
                            _entitySwitched = true;
                        }
                        // The resolved entity replaces Data, and id and name are cleared, so the
                        // rest of the method works only from resolved data; GroupName takes the
                        // runtime type's full name.
                        args.Data = newEntityFromTreeView;
                        args.GroupName = args.Data.GetType().FullName;
                        args.SelectedEntityId = null;
                        args.SelectedEntityName = null;
                    }
                }

                // The active view is captured before deactivation and passed to LoadViews; it is
                // dropped when an Item is opened from the item list tab.
                object oldView = _mainWorkingRegion.ActiveViews.FirstOrDefault();
                if (oldView != null && args.Sender is ItemListTabViewModel && args.Data is Item)
                    oldView = null;

                // Every ICleanupable view in the region is cleaned up before the region's views
                // are deactivated.
                foreach (var cleanup in _mainWorkingRegion.Views.OfType<ICleanupable>())
                {
                    cleanup.Cleanup();
                }

                PresentationManager.DeactivateLoadedViews(_mainWorkingRegion);
                CurrentLevelHasChanges = false;
                UpdateCurrentSelections(args);

                // The lock result is kept because, for tree-refresh events, it decides whether the
                // new clone is refreshed.
                bool lockLevelResult = LockLevel();
                bool dataProcessedChanges = false;

                if (args.Data != null)
                {
                    bool processSelection = true;
                    if (this.CachedCurrentOrderTransaction != null)
                    {
                        // A shallow-loaded transaction is fully realized before the refresh check,
                        // and the pricing engine is reset. A selected Structure is reloaded so
                        // that Data and the cached selection point at the reloaded instance.
                        if (this.CachedCurrentOrderTransaction.ShallowLoaded)
                        {
                            this._orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(this.CachedCurrentOrderTransaction);
                            this.SetPricingEngine();
                            if (this._cachedSelectedObject is Structure)
                            {
                                args.Data = this._structureManagerBC.Get(((Structure)this._cachedSelectedObject).Id, null, false);
                                this._cachedSelectedObject = args.Data;
                            }
                        }

                        (bool WasTransactionReplaced, bool BlockProcessing, OrderTransaction Transaction) refreshInfo = this._orderTransactionManagerBC.RefreshTransaction(this.CachedCurrentOrderTransaction);

                        // The refresh has three outcomes. On replacement, the cached transaction
                        // and clone are swapped, the tree is reselected and selection processing
                        // is skipped. On a block, the transaction is purged. Otherwise processing
                        // continues.
                        if (refreshInfo.WasTransactionReplaced)
                        {
                            HandleCachedTransactionRefresh(refreshInfo);
                            dataProcessedChanges = true;
                            processSelection = false;
                        }
                        else if (refreshInfo.BlockProcessing)
                        {
                            PurgeTransaction();
                            processSelection = false;
                        }
                    }

                    if (this._cachedSelectedObject is Project project)
                    {
                        _projectManagerBC.RefreshProjectWithoutChildren(project);
                    }

                    if (processSelection)
                    {
                        // For example, if LockLevel returns false and OldDataProcessedChanges is
                        // true, dataProcessedChanges becomes true, and RefreshClone(false) runs
                        // after cloning.
                        if (comingFromItemTreeRefresh)
                        {
                            dataProcessedChanges = lockLevelResult || treeViewItemArgs.OldDataProcessedChanges;
                        }

                        // OldData is passed only when it is a Set; otherwise CloneEntity receives
                        // null.
                        CloneEntity(args.Data, args.OldData as Set);

                        if (dataProcessedChanges)
                        {
                            RefreshClone(false);
                        }

                        SetPricingEngine();

                        // Auto-sync runs on the cloned transaction after the pricing engine is
                        // set, and before the views are loaded.
                        ProcessAutoSync(this._clonedCurrentOrderTransaction, null);
                        // Load all subordinate views
                        LoadViews(args, _mainWorkingRegion, oldView);
                    }
                }

                if (this._cachedCurrentProject != null)
                {
                    // _projectShellDictionary maps a shell id to its project. If this shell last
                    // held a project with a different Id, the old one is flushed before the entry
                    // is overwritten.
                    if (_projectShellDictionary.ContainsKey(args.ShellId))
                    {
                        var val = _projectShellDictionary[args.ShellId];
                        if (val != null)
                        {
                            if (val.Id != this._cachedCurrentProject.Id)
                            {
                                FlushProjectFromCache();
                            }
                        }
                    }

                    _projectShellDictionary[args.ShellId] = this._cachedCurrentProject;

                    // The Cct, CctQuote and CctPlan categories count as tract projects: the tract
                    // context is updated and TractGroup is shown. Any other category hides it.
                    var tractProject = this._cachedCurrentProject.Category.ApplicationSelectionListItemType is ApplicationSelectionListItemType.Cct or ApplicationSelectionListItemType.CctQuote or ApplicationSelectionListItemType.CctPlan;
                    if (tractProject)
                    {
                        this.UpdateTractContext();
                        this.ActivateRibbonGroup(typeof(TractGroup));
                    }
                    else
                    {
                        this.DeactivateRibbonGroup(typeof(TractGroup));
                    }

                    // Only the apartment and condo multi-family categories show the multi-family
                    // ribbon group.
                    if (_cachedCurrentProject.Category.ApplicationSelectionListItemType is ApplicationSelectionListItemType.MultiFamilyApartment or ApplicationSelectionListItemType.MultiFamilyCondo)
                    {
                        this.ActivateMultiFamilyRibbonGroup();
                    }
                    else
                    {
                        this.DeactivateMultiFmailyRibbonGroup();
                    }

                    // The category is published with this controller's shell id each time a
                    // project is cached for the selection.
                    var projectModeArgs = new ProjectCategoryChangedEventArgs(this._cachedCurrentProject.Category, this._shellId);
                    _eventAggregator.GetEvent<ProjectCategoryChangedEvent>().Publish(projectModeArgs);

                    // The tract flag is passed on because auto-population is skipped for tract
                    // projects.
                    this.CheckStatusOfAutoPopulateDeliveryGroups(tractProject);
                }

                if (this._clonedCurrentOrderTransaction != null)
                {
                    // The engine is set again only if it exists and was not invoked by the current
                    // clone; a null engine yields null rather than false, so nothing is done.
                    if (this._pricingEngine?.IsInvokedBy(this._clonedCurrentOrderTransaction) == false)
                    {
                        SetPricingEngine();
                    }
                }

                // Listeners receive the final Data with this controller as sender and
                // ProjectsModule's full name as source.
                var selectedItemChangedEventArgs = new SelectedItemChangedEventArgs(this, args.Data, args.ShellId, typeof(ProjectsModule).FullName);
                this.OnSelectedObjectChanged(selectedItemChangedEventArgs);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            // After the cursor is restored, an import-export selection on an order transaction
            // imports the file. Dispatcher.Invoke blocks until the import has run at
            // ApplicationIdle priority.
            if (_clonedSelectedEntity is OrderTransaction)
            {
                if (args is ImportSelectedExportFileEventArgs selectedExportEventArgs)
                {
                    Application.Current.Dispatcher.Invoke(() => _importExportServiceProjectsControllerHelper.ImportOrderTransaction(selectedExportEventArgs.ImportExportFileDetails, true),
                        DispatcherPriority.ApplicationIdle);
                }
            }
            //Garbage Collection
            Log.Trace("ProjectsController.ConfigureMainWorkingArea|start garbage collection|");
            // A full collection is forced after each selection change that reaches this point.
            GC.Collect();
            Log.Trace("ProjectsController.ConfigureMainWorkingArea|finish garbage collection|");

            Log.Info(
                $"ProjectsController.ConfigureMainWorkingArea|finish|Project={this._cachedCurrentProject?.Reference},OrderTransaction={this._cachedCurrentOrderTransaction?.Reference}");
        }

        /// <summary>
        /// Auto-population runs only when an OrderTransaction or Structure is selected, the
        /// facility enables AutoPopulateSdg, the feature is not suppressed at Web level, and the
        /// project is not a tract. The _isAutoPopulatingSdg flag is set before prompting and
        /// creating, and cleared afterwards.
        /// </summary>
        private void CheckStatusOfAutoPopulateDeliveryGroups(bool tractProject)
        {
            if (this._clonedSelectedEntity is OrderTransaction ||
                this._clonedSelectedEntity is Structure)
            {
                if (this._cachedCurrentProject.Facility.AutoPopulateSdg)
                {
                    var featureSuppressionHelper = new FeatureSuppressionSettingsHelper();
                    var isSuppressed = featureSuppressionHelper.GetIsSuppressed(
                        null, FeatureSuppressionTypes.AutoPopulateSdg,
                        FeatureSuppressionLevel.Web);
                    if (!isSuppressed)
                    {
                        if (this._clonedSelectedEntity is OrderTransaction && !tractProject && !_clonedCurrentOrderTransaction.IsPurged)
                        {
                            // Structures with no delivery groups are collected, and their count is
                            // shown in the prompt; nothing happens if every structure already has
                            // one.
                            var structuresWithNoSdg = this._clonedCurrentOrderTransaction.Structures.Where(s => !s.DeliveryGroups.Any()).ToList();
                            if (structuresWithNoSdg.Any())
                            {
                                this._isAutoPopulatingSdg = true;
                                if (ManagementUserSettings.AutoPopulateDgAlert)
                                {
                                    PromptForCreateAndAutoPopulateDeliveryGroups(typeof(OrderTransaction), structuresWithNoSdg.Count);
                                }

                                CreateAndAutoPopulateDeliveryGroupsForOT(this._clonedCurrentOrderTransaction, structuresWithNoSdg);
                                this._isAutoPopulatingSdg = false;
                            }
                        }
                        else if (this._clonedSelectedEntity is Structure structureEntity && !tractProject && !structureEntity.IsPurged)
                        {
                            // A single structure is handled only when it has no delivery groups at
                            // all; the prompt then gets a count of 0.
                            if (!structureEntity.DeliveryGroups.Any())
                            {
                                this._isAutoPopulatingSdg = true;
                                if (ManagementUserSettings.AutoPopulateDgAlert)
                                {
                                    PromptForCreateAndAutoPopulateDeliveryGroups(typeof(Structure), 0);
                                }

                                // The new group is created against the cloned transaction,
                                // together with the selected structure.
                                CreateAndAutoPopulateDeliveryGroupForStructure(this._clonedCurrentOrderTransaction, structureEntity);
                                this._isAutoPopulatingSdg = false;
                            }
                        }
                    }
                }
            }
        }

        #endregion Tree Node Selection changed

        #region Event Helper Methods

        /// <summary>
        /// The cached transaction is removed from the project's list and from the manager cache
        /// before the field is cleared. The project becomes the selection, the tree is rebuilt and
        /// the project node is selected.
        /// </summary>
        private void PurgeTransaction()
        {
            this._cachedCurrentProject.OrderTransactions.Remove(this.CachedCurrentOrderTransaction);
            this._cachedSelectedObject = this._cachedCurrentProject;
            this._orderTransactionManagerBC.RemoveOTFromCache(this.CachedCurrentOrderTransaction);
            this._cachedCurrentOrderTransaction = null;

            this.RefreshTree(new object(), new EventArgs());
            this.SetCurrentTreeNode(new object(), this._cachedCurrentProject.Id);
        }

        private void HandleCachedTransactionRefresh((bool WasTransactionReplaced, bool BlockProcessing, OrderTransaction Transaction) refreshInfo)
        {
            // The replacement transaction becomes the cached one, and a fresh clone is made from
            // it. The tree is then rebuilt and the current cached selection is reselected, with
            // Guid.Empty as id.
            this._cachedCurrentOrderTransaction = refreshInfo.Transaction;
            this._clonedCurrentOrderTransaction = CreateClone(this._cachedCurrentOrderTransaction) as OrderTransaction;

            this.RefreshTree(new object(), new EventArgs());
            this.SetCurrentTreeNode(this._cachedSelectedObject, Guid.Empty);
        }

        /// <summary>
        /// The project is found from an OrderTransaction in Data via the "Project" mapper.
        /// Otherwise it is found via the mapper for the selected entity name, which needs both ids
        /// to have values. Args are returned unchanged unless the project is a CctQuote with a
        /// master database id.
        /// </summary>
        private SelectedItemChangedEventArgs SetArgsForTractQuote(SelectedItemChangedEventArgs args)
        {
            Project project = new Project();
            if (args != null)
            {
                if (args.Data is OrderTransaction ot)
                {
                    project = this._openEntityMapper["Project"]((Guid)ot.ProjectId, ot.ProjectDbId, ot) as Project;
                }
                else if (this._openEntityMapper.ContainsKey(args.SelectedEntityName))
                {
                    project = this._openEntityMapper[args.SelectedEntityName]((args.SelectedEntityId).Value, (args.SelectedEntityDatabaseId).Value, null) as Project;
                }
            }

            if (project?.Category != null && project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.CctQuote)
            {
                if (project.MasterProjectDBId != null)
                {
                    // The master project is fetched by database id alone, and the args are
                    // rewritten to open it as a "Project" node, with _entitySwitched set.
                    var tractProject = this._projectManagerBC.Get(Guid.Empty, project.MasterProjectDBId, false);
                    args.SelectedEntityName = "Project";
                    args.SelectedEntityId = tractProject.Id;
                    args.SelectedEntityDatabaseId = tractProject.DatabaseId;
                    _entitySwitched = true;
                }
            }

            return args;
        }

        private void OnSelectedObjectChanged(SelectedItemChangedEventArgs e)
        {
            Log.Trace("ProjectsController.OnSelectedObjectChanged|start|");

            // The save command's can-execute state is re-evaluated first, because the selection,
            // and so what can be saved, has changed.
            _saveCommand.RaiseCanExecuteChanged();
            RefreshEmailTabHeader(e.Data);
            SelectedObjectChanged.RaiseEvent(this, e);

            Log.Debug("ProjectsController.OnSelectedObjectChanged|finish|");
        }

        // Returns the delivery group affected by changes to this component
        private StructureDeliveryGroup GetStructureDeliveryGroupContainer(object entity)
        {
            // A BandingPack maps to its containing delivery group through the
            // StructureDeliveryGroup cache, keyed by GroupContainerId. Any other entity is
            // returned only if it is itself a StructureDeliveryGroup, and null otherwise.
            if (entity is BandingPack bandingPack)
            {
                return _entityCacheFactory.GetCache<StructureDeliveryGroup>().GetValue(bandingPack.GroupContainerId);
            }

            return entity as StructureDeliveryGroup;
        }

        private void FlushProjectFromCache()
        {
            // The lookup uses this controller's _shellId; nothing is flushed if the shell holds no
            // project.
            _projectShellDictionary.TryGetValue(_shellId, out Project project);
            if (project != null)
            {
                Log.Debug("ProjectsController.FlushProjectFromCache|start|");

                _projectShellDictionary.Remove(_shellId);

                // After this shell's entry is removed, a project still held by another shell stays
                // cached.
                if (_projectShellDictionary.ContainsValue(project))
                {
                    return;
                }

                var flushList = new List<Guid> { project.Id };

                // The project is flushed from the Project cache. Then, for each of its order
                // transactions, version-type transactions whose ProjectDbId matches the project's
                // DatabaseId are flushed from the OrderTransaction cache.
                ManagerBCHelper.FlushObjectFromCache(project, _entityCacheFactory.GetCache<Project>());

                var cache = _entityCacheFactory.GetCache<OrderTransaction>();
                foreach (var loop in project.OrderTransactions)
                {
                    flushList.Add(loop.Id);
                    // The version-transaction query runs again for each order transaction of the
                    // project.
                    var vt = cache.Where<OrderTransaction>(ot => ot.ParentTransactionType == ParentTransactionType.Version).ToArray();
                    if (vt.Any())
                    {
                        foreach (var vtLoop in vt.Where(vt => vt.ProjectDbId == project.DatabaseId))
                        {
                            flushList.Add(vtLoop.Id);
                            ManagerBCHelper.FlushObjectFromCache(vtLoop, cache);
                        }
                    }
                }

                Log.Debug("ProjectsController.FlushProjectFromCache|finish|");
            }
        }

        private void ShowErrorMessage(object sender, string entityName)
        {
            Log.Debug("ProjectsController.ShowErrorMessage|start|");

            // Let the user know the entity selected is missing, refresh the parent
            MessageBoxEx.ShowErrorMessage(string.Format(LormeNix.ProjectManagement.Resources.Resource.Dashboard_EntityDeleted, GetLocalizedEntityName(entityName)));
            // Only a sender that is an IGadget is refreshed; any other sender gives null, and
            // nothing happens.
            RefreshGadgets(sender as IGadget);

            Log.Debug("ProjectsController.ShowErrorMessage|finish|");
        }

        private void RefreshGadgets(IGadget gadget)
        {
            gadget?.Refresh();
        }

        private void RefreshEmailTabHeader(object selectedEntity)
        {
            // Only entities that are both BaseEntity and IManagementBusinessObject update the
            // email header, and DatabaseId must have a value for this to succeed.
            if (selectedEntity is BaseEntity)
            {
                if (selectedEntity is IManagementBusinessObject businessObject)
                {
                    _projectShellViewMapper.RefreshEmailHeader(((BaseEntity)selectedEntity).DatabaseId.Value, businessObject.BusinessObjectType);
                }
            }
        }

        #endregion

        #endregion Event Handlers
    }
}
