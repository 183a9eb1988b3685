/*
 * Manages the soft lock on the level selected in the projects shell and keeps the cached and
 * cloned entities in step with the database. When a lock's LockResult changes and the lock has
 * just turned into an edit lock, OnEntityLockPropertyChanged reloads the project or transaction.
 * RefreshClone then copies the reloaded cached entity over the editable clone, and RefreshViews
 * asks the working-region data contexts to reload. Tree indicators and the status bar message are
 * updated after every LockResult change, and UnlockLevel detaches the handler, releases the lock
 * and clears the shared lock fields. Smaller helpers build display names, search nested sets and
 * options by id, and stamp model-saved times on linked structures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.Users;
using LormeNix.Administration.BusinessManagers.Users;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.Resources;
using LormeNix.Common.UI;
using LormeNix.Common.UI.Caliburn;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.BusinessEntities.Addition;
using LormeNix.Infrastructure.BusinessEntities.Attachment;
using LormeNix.Infrastructure.BusinessEntities.Configuration;
using LormeNix.Infrastructure.BusinessEntities.Settings.Common.Application;
using LormeNix.Infrastructure.BusinessEntities.Settings.Common.Organization;
using LormeNix.Infrastructure.BusinessEntities.Settings.Common.Plant;
using LormeNix.Infrastructure.BusinessEntities.Settings.Common.System;
using LormeNix.Infrastructure.BusinessEntities.Settings.ProjectManagement.QuotingAndOrdering;
using LormeNix.Infrastructure.BusinessEntities.Settings.ProjectManagement.StructuralDesigning;
using LormeNix.Infrastructure.BusinessManagers.Settings;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ManagerBC.Report;
using LormeNix.Infrastructure.SecurityFramework.BusinessEntities.Logging.File;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.ApplicationFramework.Entity;
using LormeNix.Management.ApplicationFramework.EntityFramework;
using LormeNix.Management.BusinessEntities;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.ModelApp;
using LormeNix.Management.Settings.ViewModels.Common.Configuration;
using LormeNix.Materials.ManagerBC.ExportImport;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.StructuralInformation;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.Structure;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using Resource = LormeNix.ProjectManagement.Resources.Resource;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Properties;
using LormeNix.Projects.UI.Security;
using LormeNix.Projects.UI.Shell.Editors;
using LormeNix.Projects.UI.Shell.Editors.EditorContainers;
using LormeNix.Projects.UI.Shell.Logic;
using LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.Allteq;
using LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.mReport;
using LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.ProductionFeedback;
using LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.ProductionScripts;
using LormeNix.Projects.UI.Shell.Logic.ReportModelConnection.WorkFlow;
using LormeNix.Projects.UI.Shell.Logic.Vaia;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.Shell.TreeView.Base;
using LormeNix.Projects.UI.Shell.TreeView.DragDrop;
using LormeNix.Projects.UI.Shell.TreeView.Logic;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Projects.UI.Shell.View;
using LormeNix.Projects.UI.Shell.ViewModel;
using LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Project;
using LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Project.Panel.Controls.Base;
using LormeNix.Projects.UI.Shell.Workspace.Page.TabControls.Transaction;
using LormeNix.Projects.UI.ViewModels.EditorProperties;
using Prism.Events;
using LormeNix.Common.UI.Helpers;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Addins;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Caching;
using LormeNix.FusionApp.DAL;
using LormeNix.FusionApp.Shell.Logic;
using LormeNix.FusionApp.Shell.TreeView.Logic;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Addition.Connector;
using LormeNix.ProjectManagement.BusinessEntities.EstimatingTakeOff;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.NameResolvers;
using LormeNix.Projects.UI.Shell.Logic.Validation;
using LormeNix.Projects.UI.Shell.ViewModel.StartPage;
using LormeNix.Projects.UI.ViewModels.DesignCheck;
using EditorWorkspacePagePropertiesViewModel = LormeNix.Projects.UI.Shell.ViewModel.EditorProperties.EditorWorkspacePagePropertiesViewModel;
using Resources = LormeNix.Projects.UI.Properties.Resources;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Material.Global.Materials.Catalog.Gateway.Controllers.Models;
using ApplicationSelectionListItemType = LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationSelectionListItemType;

namespace LormeNix.Projects.UI
{
    /// <summary>
    ///   Shell controller class for projects.
    /// </summary>
    public sealed partial class ProjectsController : IProjectsController,
        ICleanupable,
        IFileAttachableContainer,
        IShellController,
        ISelectionContainer,
        INotifyPropertyChanged,
        ITrackingPointAssociateNameResolver
    {
        #region Methods

        #region Private Methods

        /// <summary>
        /// Builds a label of the form "type - property #value". For example, a Project whose
        /// Reference is P-100 gives "{Project_TypeName} - {ReferencePropertyName} #P-100".
        /// Multi-quotes use their MultiQuoteId, phases and levels use their Name, and the other
        /// types use their Reference. The first matching type test wins, so the order of these
        /// checks decides the label for an entity that matches more than one.
        /// </summary>
        private static string GetEntityName(BaseEntity entity)
        {
            if (entity is TransactionMultiQuote trans)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.MultiQuote_TypeName, Resource.NamePropertyName, trans.MultiQuoteId);
            }

            if (entity is MultiFamilyLevel multiLvl)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.MultiFamily_Level_DisplayName, Resource.NamePropertyName, multiLvl.Name);
            }
            if (entity is MultiFamilyPhase multiPhase)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.MultiFamily_Phase_DisplayName, Resource.NamePropertyName, multiPhase.Name);
            }

            if (entity is Project project)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.Project_TypeName, Resource.ReferencePropertyName, project.Reference);
            }

            if (entity is OrderTransaction ot)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, ot.Reference);
            }

            if (entity is Structure struc)
            {
                return String.Format("{0} - {1} #{2}",
                    Resource.Structure_TypeName, Resource.ReferencePropertyName, struc.Reference);
            }

            if (entity is Group group)
            {
                // A Group that is none of the listed subtypes keeps the empty type name, so its
                // label starts with " - ".
                string groupTypeDisplayName = string.Empty;
                if (entity is StructureDeliveryGroup)
                {
                    groupTypeDisplayName = Resource.Structure_DeliveryGroup_DisplayName;
                }
                else if (entity is StructureProductionGroup)
                {
                    groupTypeDisplayName = Resource.Structure_ProductionGroup_DisplayName;
                }
                else if (entity is InvoiceGroup)
                {
                    groupTypeDisplayName = Resource.InvoiceGroup_DisplayName;
                }
                else if (entity is SupplierGroup)
                {
                    groupTypeDisplayName = Resource.SupplierGroup_DisplayName;
                }
                else if (entity is BandingPack)
                {
                    groupTypeDisplayName = Resource.BandingPack_DisplayName;
                }

                return String.Format("{0} - {1} #{2}",
                    groupTypeDisplayName, Resource.ReferencePropertyName, group.Reference);
            }

            // Any entity type not handled above gets an empty name rather than null.
            return String.Empty;
        }
        
        /// <summary>
        /// Unlock's the current level.
        /// </summary>
        private bool UnlockLevel()
        {
            // Returns true only when a lock was actually held and released; false means there was
            // nothing to release.
            if (_currentLevelLock != null)
            {
                // The handler is detached before the lock is released and the fields are nulled,
                // because OnEntityLockPropertyChanged reads both _currentLevelLock and
                // _previousLockResult.
                _currentLevelLock.PropertyChanged -= OnEntityLockPropertyChanged;
                LockHelper.UnlockEntity(_currentLevelLock);
                _currentLevelLock = null;
                _previousLockResult = null;
                // Runs after the lock field is cleared, so the message falls back to the archived
                // or purged state of the current transaction, or to an empty message.
                DisplayMessageInStatusBar();
                Log.Debug("ProjectsController.UnlockLevel|Level unlocked|");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Monitors the EntityLock class for changes on the lock result.
        /// This information is used to determine if there has been a change between
        /// edit and keep editing locks.
        /// </summary>
        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Log.Trace("ProjectsController.OnEntityLockPropertyChanged|start|");
            // Only LockResult changes are handled; every other property change on the lock is
            // ignored apart from the trace logging.
            if (e.PropertyName == nameof(EntityLock.LockResult))
            {
                // The reload happens only on the transition into an edit lock, that is, when the
                // stored previous result lacked the EditLock flag. A lock that stays an edit lock
                // does not trigger another reload.
                if (_currentLevelLock.IsEditLock && !_previousLockResult.Value.HasFlag(LockResult.EditLock))
                {
                    // if it is a project then refresh the full Project because 
                    // other transaction may have been added by another user
                    if (_cachedSelectedObject is Project prj)
                    {
                        _projectManagerBC.RefreshProjectWithoutChildren(prj);
                    }
                    else
                    {
                        // Refresh the cached transaction from the database.
                        (bool refreshed, bool purged, OrderTransaction returnTran) = _orderTransactionManagerBC.RefreshTransaction(CachedCurrentOrderTransaction);
                        // RefreshTransaction reports two outcomes. A refreshed transaction is
                        // handed on whole, a purged one that was not refreshed is purged locally,
                        // and when neither holds nothing is done here.
                        if (refreshed)
                        {
                            HandleCachedTransactionRefresh((refreshed, purged, returnTran));
                        }
                        else if (purged)
                        {
                            PurgeTransaction();
                        }
                    }
                        
                    // Now refresh the clone to have the latest cache version.
                    RefreshClone(true);
                    // Runs last so that the refreshable views read the clone that was just
                    // updated.
                    RefreshViews();
                }

                // Unlike the reload, this and the status bar update run on every LockResult
                // change.
                UpdateProjectTreeIndicators(SelectedTreeViewModel);
                DisplayMessageInStatusBar();
            }
            Log.Trace("ProjectsController.OnEntityLockPropertyChanged|finish|");
        }
          

       
        /// <summary>
        ///   Updates the sync, checkout and production group indicators of the transactions in the project tree.
        /// </summary>
        private void UpdateProjectTreeIndicators(TreeViewModel treeViewModel)
        {
            // A null tree node means nothing is selected, so no indicators are touched.
            if (treeViewModel == null)
            {
                return;
            }

            // Climbs to the root node; indicators are updated only when that root is a
            // ProjectViewModel, and only for its direct OrderTransactionViewModel children.
            while (treeViewModel.Parent != null)
            {
                treeViewModel = treeViewModel.Parent;
            }

            if (treeViewModel is ProjectViewModel projectViewModel)
            {
                foreach (OrderTransactionViewModel structureViewModel in projectViewModel.Children.OfType<OrderTransactionViewModel>())
                {
                    structureViewModel.UpdateStructureSyncRequired();
                    structureViewModel.UpdateStructureCheckedOut();
                    structureViewModel.SetEntitiesNotIncludedInProductionGroups();
                }
            }            
        }

        /// <summary>
        /// Display status bar messages.
        /// </summary>
        private void DisplayMessageInStatusBar()
        {
            // The message stays empty when nothing below applies, and an empty message is still
            // published, which replaces whatever the status bar showed before.
            string message = string.Empty;

            if (_currentLevelLock != null)
            {
                // A lock that is not an edit lock is held by someone else, so the text is built
                // from LockInfo. The banding pack case is tested first, by looking up the locked
                // id in the group cache, and it takes precedence over the checkout and export
                // cases.
                if (_currentLevelLock.IsEditLock == false)
                {
                    var groupCache = _entityCacheFactory.GetCache<Group>();
                    Group group = groupCache.GetValue(_currentLevelLock.LockedEntityId);  
                    if (group != null && group.GroupType == GroupType.BandingPack)
                    {
                        message = string.Format(Fusion.Resources.Resource.SoftLocking_LockBandingPackMessage, _currentLevelLock.LockInfo);
                    }
                    else if (_currentLevelLock.IsCheckoutLock)
                    {
                        message = string.Format(Fusion.Resources.Resource.SoftLocking_StructureCheckedOutMessage, _currentLevelLock.LockInfo);
                    }
                    else if (_currentLevelLock.IsExportLock)
                    {
                        message = string.Format(Fusion.Resources.Resource.SoftLocking_OTExportedAndLockedMessage, _currentLevelLock.LockInfo);
                    }
                    else
                    {
                        message = string.Format(Fusion.Resources.Resource.SoftLocking_GenericLockMessage, GetLocalizedEntityName(_currentLevelLock.LockedEntityType), _currentLevelLock.LockInfo);
                    }
                }
                else if (_currentLevelLock.IsCheckoutLock)
                {
                    message = string.Format(Fusion.Resources.Resource.SoftLocking_StructureCheckedOutByCurrentUserMessage, _currentLevelLock.LockCheckoutPath);
                }
                else if (_currentLevelLock.IsExportLock)
                {
                    message = Fusion.Resources.Resource.SoftLocking_OTExportedAndLockedByCurrentUserMessage ;
                }
            }

            // The archive and purge state is shown only when no lock message was chosen. The
            // combined archived-and-purged text is tested before either state alone.
            if (message == string.Empty)
            {
                if (_cachedCurrentOrderTransaction?.IsArchived == true && _cachedCurrentOrderTransaction?.IsPurged == true)
                {
                    message = Resource.PurgeJobs_TransactionIsArchivedAndPurged;
                }
                else if (_cachedCurrentOrderTransaction?.IsArchived == true)
                {
                    message = Resource.ArchiveRestore_TransactionIsArchived;
                }
                else if (_cachedCurrentOrderTransaction?.IsPurged == true)
                {
                    message = Resource.PurgeJobs_TransactionIsPurged;
                }
            }

            // The message is tagged with this shell's id when it is published through the event
            // aggregator.
            DisplayStatusBarMessageEventArgs displayStatusBarMessageEventArgs = new DisplayStatusBarMessageEventArgs(message, _shellId);
            _eventAggregator.GetEvent<DisplayStatusBarMessageEvent>().Publish(displayStatusBarMessageEventArgs);
        }
        
        /// <summary>
        /// Reload the entity from the database to keep the data in sync.
        /// </summary>
        /// <returns>returns true if the entity has been deleted by another user.</returns>
        private bool RefreshClone(bool sendNotifications)
        {
            // With no current lock nothing is reloaded and the method returns false.
            Log.Trace("ProjectsController.RefreshClone|start|");
            bool deletedByAnotherUser = false;
            if (_currentLevelLock != null)
            {
                CopyIgnoreFields copyIgnoreFields = CopyIgnoreFields.None;
                // With notifications off, the Notification flag is added to the ignore flags
                // passed to the CopyTo calls below.
                if (sendNotifications == false)
                {
                    copyIgnoreFields |= CopyIgnoreFields.Notification;
                }
                var projectCache = _entityCacheFactory.GetCache<Project>();
                // The lock is treated as a project lock when its locked id is found in the project
                // cache.
                if (projectCache.GetValue(_currentLevelLock.LockedEntityId) != null)
                {
                    _projectManagerBC.RefreshProject(_cachedCurrentProject);
                    // The project is read back from the cache after the reload; a miss here means
                    // the project no longer exists, so it is reported as deleted.
                    var project = projectCache.GetValue(_cachedCurrentProject.Id);
                    if (project == null)
                    {
                        deletedByAnotherUser = true;
                    }
                    else
                    {
                        if (_clonedSelectedEntity is Project projectToRefresh)
                        {
                            // When the reloaded project has no phases but its category is
                            // multi-family, the clone's phases are first added to the cached
                            // project, so that the deep copy that follows carries them back
                            // instead of leaving the clone without phases.
                            if (!project.Phases.Any())
                            {
                                if (project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamily || project.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyWithPhases)
                                {
                                    project.GetPhases().AddRange(projectToRefresh.GetPhases());
                                }
                            }
                            project.CopyTo(projectToRefresh, CopyMethod.DeepCopy, copyIgnoreFields, projectCache);
                        }
                    }
                }
                else
                {
                    // For a non-project lock, the locked id is tried in order as an order
                    // transaction, then a delivery group while a banding pack is selected, then a
                    // phase, then a level, then a multi-quote, and finally in the untyped cache.
                    var orderTransactionCache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
                    var phaseCache = EntityCacheFactory.Instance.GetCache<MultiFamilyPhase>();
                    var levelCache = EntityCacheFactory.Instance.GetCache<MultiFamilyLevel>();
                    var orderTransaction = orderTransactionCache.GetValue(_currentLevelLock.LockedEntityId);

                    if (orderTransaction != null)
                    {
                        // A shallow-loaded transaction is fully loaded unless the lock carries the
                        // ExportLock flag. The transaction is then looked up again by the cached
                        // transaction's own id.
                        if (_currentLevelLock.LockResult.HasFlag(LockResult.ExportLock) == false)
                        {
                            _orderTransactionManagerBC.RealizeShallowLoadedOrderTransaction(CachedCurrentOrderTransaction);
                        }
                        var orderTransactionClone = orderTransactionCache.GetValue(CachedCurrentOrderTransaction.Id);
                        // A transaction that has vanished from the cache is reported to the user
                        // and counted as deleted.
                        if (orderTransactionClone == null)
                        {
                            MessageBoxEx.ShowInformationMessage(Fusion.Resources.Resource.OrderTransaction_DeletedByAnotherUser, MessageBoxEx.MessageBoxExButton.OK);
                            deletedByAnotherUser = true;
                        }
                        else if (_clonedCurrentOrderTransaction != null)
                        {
                            orderTransactionClone.CopyTo(_clonedCurrentOrderTransaction, CopyMethod.DeepCopy, copyIgnoreFields, orderTransactionCache);
                        }
                    }
                    else if (_entityCacheFactory.GetCache<StructureDeliveryGroup>().GetValue(_currentLevelLock.LockedEntityId) != null
                        && _cachedSelectedObject is BandingPack bandingPack)
                    {
                        var bandingPackCache = EntityCacheFactory.Instance.GetCache<BandingPack>();
                        var bandingPackClone = bandingPackCache.GetValue(bandingPack.Id);
                        if (bandingPackClone != null)
                        {
                            bandingPackClone.CopyTo(_clonedSelectedEntity, CopyMethod.DeepCopy, copyIgnoreFields, bandingPackCache);
                        }
                    }
                    else if (_clonedSelectedEntity is MultiFamilyPhase
                        && _entityCacheFactory.GetCache<MultiFamilyPhase>().GetValue(_currentLevelLock.LockedEntityId) is MultiFamilyPhase phase)
                    {
                        phase.CopyTo(_clonedSelectedEntity, CopyMethod.DeepCopy, copyIgnoreFields, phaseCache);
                    }
                    else if (_clonedSelectedEntity is MultiFamilyLevel
                        && _entityCacheFactory.GetCache<MultiFamilyLevel>().GetValue(_currentLevelLock.LockedEntityId) is MultiFamilyLevel level)
                    {
                        level.CopyTo(_clonedSelectedEntity, CopyMethod.DeepCopy, copyIgnoreFields, levelCache);
                    }
                    else
                    {
                        var multiQuoteCache = _entityCacheFactory.GetCache<TransactionMultiQuote>();
                        TransactionMultiQuote transactionMultiQuote = multiQuoteCache.GetValue(_currentLevelLock.LockedEntityId); 
                        if(transactionMultiQuote != null)
                        {
                            if (_clonedSelectedEntity != null)
                            {
                                // The multi-quote copy uses DeepCopy directly, so the notification
                                // ignore flag is not applied here.
                                transactionMultiQuote.DeepCopy(_clonedSelectedEntity, multiQuoteCache);
                            }
                        }
                        else
                        {
                            // Fallback for any other type: the untyped cache is searched by id. A
                            // miss means the entity was deleted, and the user is shown its
                            // localized type name.
                            var cache = _entityCacheFactory.GetCache();
                            BaseEntity entity = cache.GetEntity(_currentLevelLock.LockedEntityId);
                            if (entity != null)
                            {
                                if (_clonedSelectedEntity != null)
                                {
                                    entity.CopyTo(_clonedSelectedEntity, CopyMethod.DeepCopy, copyIgnoreFields, cache);
                                }
                            }
                            else
                            {
                                deletedByAnotherUser = true;
                                _messageBoxService.ShowInformationMessage(string.Format(Fusion.Resources.Resource.DeletedEntity_Message, GetLocalizedEntityName(_currentLevelLock.LockedEntityType)));
                            }
                        }
                    }
                }
            }
            Log.Debug($"ProjectsController.RefreshClone|finish|DeletedByOtherUser={deletedByAnotherUser}");
            return deletedByAnotherUser;
        }

        private void RefreshViews()
        {
            // Only the data contexts that implement IRefreshable are refreshed; the others are
            // left as they are.
            foreach (var dataContext in GetDataContextsFromFromWorkingRegion()
                .OfType<IRefreshable>())
            {
                dataContext.Refresh();
            }
        }

        /// <summary>
        /// Returns null when no structure of the transaction has the given id.
        /// </summary>
        private Structure GetStructure(OrderTransaction ot, Guid structureId)
        {
            return ot.Structures.FirstOrDefault(s => s.Id == structureId);
        }   

        /// <summary>
        /// Searches only the given level of sets, not their SubSets, and returns null on no match.
        /// </summary>
        private Set GetSet(IEnumerable<Set> sets, Guid setId)
        {
            return sets.FirstOrDefault(s => s.Id == setId);
        }   

        /// <summary>
        /// Depth-first search for the parent set, followed by a lookup of setId among its direct
        /// SubSets only. For example, with roots A{B{C}}, a call with B's and C's ids misses at A,
        /// recurses into A's SubSets, matches B and returns C. Once the parent is found the result
        /// is returned even when it is null, so other branches are not searched.
        /// </summary>
        private Set GetSubSet(IEnumerable<Set> sets, Guid parentSetId, Guid setId)
        {
            foreach (Set s in sets)
            {
                if (s.Id == parentSetId)
                {
                    return GetSet(s.SubSets, setId);
                }
                var subSet = GetSubSet(s.SubSets, parentSetId, setId);
                if (subSet != null)
                {
                    return subSet;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search for setId at any depth; a set is checked before its
        /// SubSets, and null is returned when it is not found.
        /// </summary>
        private Set GetSubSet(IEnumerable<Set> sets, Guid setId)
        {
            foreach (Set s in sets)
            {
                if (s.Id == setId)
                {
                    return s;
                }
                var subSet = GetSubSet(s.SubSets, setId);
                if (subSet != null)
                {
                    return subSet;
                }
            }
            return null;
        }

        /// <summary>
        /// Same depth-first, pre-order search as GetSubSet, applied to options through SubOptions;
        /// returns null when the id is absent.
        /// </summary>
        private Option GetSubOption(IEnumerable<Option> options, Guid optionId)
        {
            foreach (Option option in options)
            {
                if (option.Id == optionId)
                {
                    return option;
                }
                var subOption = GetSubOption(option.SubOptions, optionId);
                if (subOption != null)
                {
                    return subOption;
                }
            }
            return null;
        }

        /// <summary>
        /// Update the ModelSavedDateTime for the structures that are linked to the structure that has been imported.
        /// </summary>
        private void UpdateModelSavedDateTimeForLinkedStructures(StructureImportedModelEventArgs eventArgs)
        {
            // Loads every transaction of the current project by its database id, which must have a
            // value, and then updates each structure linked to the imported one.
            foreach (var orderTransaction in _orderTransactionManagerBC.GetTransactionsByProjects_Id(_cachedCurrentProject.DatabaseId.Value).ToList())
            {
                // The structures are copied to a list before filtering, and each structure whose
                // LinkedStructureId matches the imported structure gets the imported
                // ModelSavedDateTime.
                foreach (var structureToUpdate in orderTransaction.Structures.ToList().Where(s => s.LinkedStructureId == eventArgs.StructureId))
                {
                    var clonedOT = orderTransaction.Clone() as OrderTransaction;
                    // First throws if the cloned transaction has no structure with that id.
                    var clonedStructureToUpdate = clonedOT.Structures.First(x => x.Id == structureToUpdate.Id);

                    structureToUpdate.ModelSavedDateTime = eventArgs.ModelSavedDateTime;
                    clonedStructureToUpdate.ModelSavedDateTime = eventArgs.ModelSavedDateTime;
                }
            }
        }
        #endregion Private Methods

        #endregion Methods
    }
}
