/*
 * Reacts to project events inside the projects controller: it syncs model-saved timestamps into
 * order transaction structures, resolves the entity behind the current selection or an invoice
 * group, creates and fills missing delivery groups, refreshes tract context and ribbon views, and
 * writes project planner node edits back to their entities. Most methods work on paired state: a
 * cached entity (_cachedSelectedObject, CachedCurrentOrderTransaction) and an editable clone
 * (_clonedSelectedEntity, _clonedCurrentOrderTransaction). Shallow-loaded entities are changed on
 * both copies and saved through dedicated shallow-update calls, which return a new TimeStamp.
 * Fully loaded entities are saved through CommonService or SaveOrderTransaction.
 */
#region Namespace Imports
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Unity;
using Unity.Resolution;

using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Shell.Ribbons;
using LormeNix.Projects.UI.Shell.TreeView;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
#endregion

namespace LormeNix.Projects.UI
{
    public sealed partial class ProjectsController : IProjectsController
    {
        #region Methods

        #region Recently Saved Model
        /// <summary>
        /// Called when [model saved].
        /// </summary>
        /// <param name="e">A <see cref="NotifyProjectControllersOfModelSavedEventArgs"/></param>
        private void ModelSaved(NotifyProjectControllersOfModelSavedEventArgs e)
        {
            // Declared outside both loops and never reset, so after one matching structure sets
            // it, the timestamp update is skipped for every later structure in every transaction.
            // It also blocks the event publish and auto-sync at the end.
            bool isModelLocked = false;
            // Walks every transaction of the cached current project. ToList takes a snapshot of
            // the results, so the loop works on a fixed list; DatabaseId.Value requires the
            // project to have a database id.
            foreach (OrderTransaction orderTransaction in _orderTransactionManagerBC.GetTransactionsByProjects_Id(_cachedCurrentProject.DatabaseId.Value).ToList())
            {
                foreach (Structure structure in orderTransaction.Structures.ToList())
                {
                    // Only structures that hold the saved model are considered. Structures listed
                    // in SmartSyncExcludedStructureIds are then skipped.
                    if (structure.ModelId == e.ModelId)
                    {
                        // update model saved datetime for opened processed model structures for multi-version order transactions.
                        if (!e.SmartSyncExcludedStructureIds.Contains(structure.DatabaseId.Value))
                        {
                            // Is the order transaction checked out for the local user?
                            EntityLock lockEntity = LockHelper.GetEntityLock(new List<Guid>() { structure.TransactionsId });
                            // The model counts as locked only when the transaction has a checkout
                            // lock owned by the current user and the processed file already exists
                            // in that checkout folder.
                            if (lockEntity != null && lockEntity.IsCheckoutLock && lockEntity.IsLockOwnerCurrentUser)
                            {
                                // Check to see if the model is already opened in the local side cache
                                DirectoryPath directoryPath = ModelRetrievalAPI.GetModelPathByModelId(e.ModelId);
                                // Builds the expected local copy from the checkout folder plus the
                                // model's bare file name, e.g. LockCheckoutPath "C:\co" and model
                                // FilePath "D:\models\a.dat" give "C:\co\a.dat".
                                string processedFilePath = Path.Combine(lockEntity.LockCheckoutPath, Path.GetFileName(directoryPath.FilePath));
                                if (FileSystemLogger.File.Exists(processedFilePath, "ModelSaved"))
                                {
                                    isModelLocked = true;
                                }
                            }

                            if (isModelLocked == false)
                            {
                                // The timestamp is written to the cached structure and then to its
                                // clone, so both copies carry the same save time.
                                structure.ModelSavedDateTime = e.ModelSavedDateTime;
                                Structure clonedStructure = (Structure)GetClonedEntity(structure);
                                if (clonedStructure == null)
                                {
                                    // When the structure has no clone yet, a clone of its whole
                                    // transaction is fetched and the structure is matched by
                                    // StructureId. If neither lookup finds one, only the cached
                                    // structure is updated.
                                    OrderTransaction transaction = _orderTransactionManagerBC.GetClonedOrderTransaction(structure.TransactionsDbId, out _, structure.TransactionsId, true, true, true);

                                    if (transaction != null)
                                        clonedStructure = transaction.Structures.FirstOrDefault(x => x.StructureId == structure.StructureId);
                                }

                                if (clonedStructure != null)
                                    clonedStructure.ModelSavedDateTime = e.ModelSavedDateTime;
                            }
                        }
                    }
                }
            }

            // The ModelSavedEvent is published and auto-sync runs against the current cloned
            // transaction only when no processed local copy was found for any matching structure.
            if (isModelLocked == false)
            {
                _eventAggregator.GetEvent<ModelSavedEvent>().Publish(new ModelSavedEventArgs(e.ModelId, e.SmartSyncExcludedStructureIds));
                ProcessAutoSync(_clonedCurrentOrderTransaction, e);
            }
        }

        /// <summary>
        /// get cached selected entity data if possible
        /// </summary>
        /// <returns></returns>
        private BaseEntity GetCachedSelectedEntity()
        {
            BaseEntity entity = null;
            // GroupingViewModel is tested first and resolves through GetParentModel. A
            // TreeViewModel resolves through its parent's model. Any other selection is used
            // directly if it is a BaseEntity, otherwise the result is null.
            if (_cachedSelectedObject is GroupingViewModel)
            {
                GroupingViewModel tvm = (GroupingViewModel)_cachedSelectedObject;
                entity = tvm.GetParentModel() as BaseEntity;
            }
            else if (_cachedSelectedObject is TreeViewModel)
            {
                TreeViewModel tvm = (TreeViewModel)_cachedSelectedObject;
                entity = tvm.Parent.GetModel() as BaseEntity;
            }
            else
            {
                entity = _cachedSelectedObject as BaseEntity;
            }
            return entity;
        }

        /// <summary>
        /// Prepares PricingEngine if the current <see cref="OrderTransaction"/> is not shallow loaded
        /// </summary>
        private void SetPricingEngine()
        {
            // The engine is rebuilt only for a fully loaded clone, and only when there is no
            // engine yet or the current one was not invoked by this transaction. In all other
            // cases the existing engine is kept.
            if (_clonedCurrentOrderTransaction != null && !_clonedCurrentOrderTransaction.ShallowLoaded && (_pricingEngine == null || !_pricingEngine.IsInvokedBy(_clonedCurrentOrderTransaction)))
            {
                _pricingEngine = PricingEngineFactory.Create(_clonedCurrentOrderTransaction);
            }
        }

        #endregion // Recently Saved Model

        /// <summary>
        /// Provides owner entity for entities where Group is the parent.
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupDbId"></param>
        /// <param name="orderTransaction"></param>
        /// <returns>Entity that owns the provided group.  NULL if that is not applicable.</returns>
        private BaseEntity GetOwnerFromInvoiceGroup(Guid groupId, long? groupDbId, OrderTransaction orderTransaction)
        {
            // The resolved group is the default owner, so a group that is not a system-managed
            // InvoiceGroup is returned unchanged, even when it is null.
            var group = _groupManagerBC.GetGroupFromUnrealizedParent(groupId, groupDbId, GroupType.Invoice);

            BaseEntity owner = group;
            var invoiceGroup = group as InvoiceGroup;

            if (invoiceGroup != null && invoiceGroup.IsSystemManaged)
            {
                // A caller-supplied transaction is reused. Otherwise one is loaded from the
                // group's container ids and passed on to the open-entity mapper.
                orderTransaction = orderTransaction ?? _orderTransactionManagerBC.Get(invoiceGroup.GroupContainerId, invoiceGroup.GroupContainerDbId);

                if (invoiceGroup.SystemManageLevel == GroupManageLevel.Structure)
                {
                    GroupStructureInfo systemStructureInfo = invoiceGroup.GetSystemStructureInfo();
                    if (systemStructureInfo != null)
                    {
                        // For structure-level management the owner becomes the structure named by
                        // the group's system structure info. When that info is null, the group
                        // stays the owner.
                        owner = _openEntityMapper["Structure"](systemStructureInfo.StructuresId, systemStructureInfo.StructuresDbId, orderTransaction);
                    }
                }
                else if (invoiceGroup.SystemManageLevel == GroupManageLevel.Quote)  // No logic for when the group that owns a system managed group is at the Release level.
                {
                    // For quote-level management the owner is the group's container transaction,
                    // opened through the "OrderTransaction" mapper entry. Any other manage level
                    // keeps the group as owner.
                    owner = _openEntityMapper["OrderTransaction"](invoiceGroup.GroupContainerId,
                                                                  invoiceGroup.GroupContainerDbId,
                                                                  orderTransaction);
                }
            }
            return owner;
        }

        #region Creating and Auto populating delivery group

        /// <summary>
        /// Shows an alert about delivery groups that were or need to be created. It takes the
        /// parent type to choose the wording and an optional structure count.
        /// </summary>
        private void PromptForCreateAndAutoPopulateDeliveryGroups(Type parentType, int numberOfStructuresMissingDGs = 0)
        {
            string generalMessage = string.Empty;
            // Only OrderTransaction and Structure have messages. For any other type the format
            // string stays empty, so the dialog shows an empty general message.
            if (parentType == typeof(OrderTransaction))
            {
                generalMessage = LormeNix.Fusion.Resources.Resource.AutoPopulateDeliveryGroupsAlert_OTGeneralMessage;
            }
            else if (parentType == typeof(Structure))
            {
                generalMessage = LormeNix.Fusion.Resources.Resource.AutoPopulateDeliveryGroupsAlert_STGeneralMessage;
            }

            // The count fills the format placeholder, e.g. 3 structures gives the OT message with
            // 3 in place of {0}.
            var msgBox = new OkDisableAlertDialog(LormeNix.Fusion.Resources.Resource.AutoPopulateDeliveryGroupsAlert_NameDetail,
                                 string.Format(generalMessage, numberOfStructuresMissingDGs),
                                 LormeNix.Fusion.Resources.Resource.AutoPopulateDeliveryGroupsAlert_ActionMessage, false);

            // Clears any overridden cursor before the modal dialog, which blocks until the user
            // closes it.
            Mouse.OverrideCursor = Cursors.Arrow;
            msgBox.ShowDialog();

            // Ticking the disable option turns the alert off in user settings. Nothing here turns
            // it back on.
            if (msgBox.IsAlertDisabled)
                ManagementUserSettings.AutoPopulateDgAlert = false;
        }

        /// <summary>
        /// Method that will create delivery group in given structures and auto populate it as well
        /// </summary>
        /// <param name="orderTransaction"></param>
        /// <param name="structuresMissingDG"></param>
        private void CreateAndAutoPopulateDeliveryGroupsForOT(OrderTransaction orderTransaction, List<Structure> structuresMissingDG)
        {
            // Each structure is processed in turn, and the transaction is saved once after all of
            // them.
            foreach (Structure structure in structuresMissingDG)
            {
                CreateAndAutoPopulateDeliveryGroupForStructure(orderTransaction, structure);
            }

            _orderTransactionManagerBC.Update(orderTransaction);
        }

        private void CreateAndAutoPopulateDeliveryGroupForStructure(OrderTransaction parentOT, Structure structure)
        {
            Group group;
            Project invoicedProject;
            string groupDisplayStructure;
            IList<IGroupItem> conflictsFound;

            // Every optional argument is passed as null and only the last three flags are set. The
            // group is stored only when CreateNewGroup returns null; any other return leaves the
            // structure unchanged.
            if (_groupManagerBC.CreateNewGroup(structure, out invoicedProject, parentOT, GroupType.StructureDeliveryGroup,
                    null, null, null, null, null, null, null, false, false, true, out group, out groupDisplayStructure, out conflictsFound) == null)
            {
                // The new group is added as a StructureDeliveryGroup and the structure is saved
                // before population, so the group is part of the stored structure when items are
                // assigned.
                structure.DeliveryGroupsCollection.Add(group as StructureDeliveryGroup);

                _structureManagerBC.Update(structure);

                // Auto-population gets the structure's items with beams removed. Scheduling units
                // are then rebuilt for the new group.
                _groupCreatorUpdater.AutoPopulateDeliveryGroup(structure, _itemManagerBC.GetItems(structure).Where(item => item.ItemType != ItemAndPieceType.beam), false);
                _schedulingUnitManagerBC.RemoveCreateAndUpdateSchedulingUnits((StructureGroup)group, structure);
            }

        }

        #endregion // Creating and Auto populating delivery group

        /// <summary>
        /// Determines whether a tract quote exists for the active <see cref="Project"/>
        /// </summary>
        /// <returns></returns>
        private bool GetTractQuoteProjectExists()
        {
            bool result = false;
            if (CachedCurrentProject != null)
            {
                // Master and versioned tract quote categories count as tract quotes directly. Any
                // other category is checked by looking up a tract quote project whose master is
                // this project, which needs a database id. With no current project the result is
                // false.
                if (CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.ProjectCategoryTractMasterQuote ||
                        CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.ProjectCategoryTractQuoteVersioned)
                {
                    result = true;
                }
                else
                {
                    result = _tractQuoteManagerBC.GetTractQuoteProjectByMasterProjectId(CachedCurrentProject.DatabaseId.Value).HasValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Updates the tract context. Logic regarding tract configuration should be done by this method and not before this. 
        /// </summary>
        private void UpdateTractContext()
        {
            // QuoteProjectExist is refreshed first, so Update runs with the current lookup result.
            _tractContext.QuoteProjectExist = GetTractQuoteProjectExists();

            bool isTractQuote = false;
            bool isVersionedTractQuote = false;

            // Both flags stay false when no project is cached. Note that the plain tract quote
            // category is tested here, while GetTractQuoteProjectExists tests the master category.
            if (CachedCurrentProject != null)
            {
                isTractQuote = CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.ProjectCategoryTractQuote;
                isVersionedTractQuote = CachedCurrentProject.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.ProjectCategoryTractQuoteVersioned;
            }

            _tractContext.Update(isTractQuote, isVersionedTractQuote);
        }

        /// <summary>
        /// Drops references to the container, regions, managers and multi-quote data. Any later use
        /// of these fields will fail on null.
        /// </summary>
        private void DisposeFields()
        {
            _container = null;
            _regionManager = null;
            _mainWorkingRegion = null;
            _presentationManager = null;
            _scheduledEntityManagerBC = null;
            _groupCreatorUpdater = null;
            _activeMultiQuotes = null;
        }

        private IEnumerable<object> GetDataContextsFromFromWorkingRegion()
        {
            // Views that are not FrameworkElements are skipped. The data contexts are taken
            // lazily, when the result is enumerated.
            return _mainWorkingRegion.Views.OfType<FrameworkElement>().Select(x => x.DataContext);
        }

        private TContext GetDataContextFromWorkingRegion<TContext>()
        {
            // Returns the first view data context of the requested type, or the type's default
            // (null for classes) when no view has one.
            return GetDataContextsFromFromWorkingRegion().OfType<TContext>().FirstOrDefault();
        }

        #region entity action logic - archive, restore, clone, etc

        private void EntityArchivedPurgedOrRestored(EntityArchivedPurgedOrRestoredEventArgs obj)
        {
            if (_cachedCurrentProject != null)
            {
                ApplicationSelectionListItemType projectCategory = _cachedCurrentProject.Category.ApplicationSelectionListItemType;

                // All three tract categories count as tract transactions when re-checking
                // auto-populated delivery groups after an archive, purge or restore.
                bool isTractTransaction = projectCategory == ApplicationSelectionListItemType.ProjectCategoryTractQuote
                                       || projectCategory == ApplicationSelectionListItemType.ProjectCategoryTractQuoteVersioned
                                       || projectCategory == ApplicationSelectionListItemType.ProjectCategoryTractMasterQuote;

                CheckStatusOfAutoPopulateDeliveryGroups(isTractTransaction);
            }

            // The status bar message is refreshed even when no project is cached.
            DisplayMessageInStatusBar();

        }

        #endregion

        #region update history

        /// <summary>
        /// Activates the multi family ribbon group.
        /// </summary>
        private void ActivateMultiFamilyRibbonGroup()
        {
            var homeTabRegion = _regionManager.Regions["HomeTabRegion"];
            // Adds the ribbon group only if none is already in the region, so repeated calls leave
            // a single instance. The instance is resolved from the container with this
            // controller's ShellId.
            if (homeTabRegion.Views.FirstOrDefault(v => v.GetType() == typeof(MultiFamilyGroup)) == null)
            {
                homeTabRegion.Add(_container.Resolve(typeof(MultiFamilyGroup), new ParameterOverride("shellId", ShellId)));
            }
        }

        /// <summary>
        /// Deactivates the multi family ribbon group.
        /// </summary>
        private void DeactivateMultiFmailyRibbonGroup()
        {
            var homeTabRegion = _regionManager.Regions["HomeTabRegion"];
            // Only the first MultiFamilyGroup found is removed. When there is none, the call does
            // nothing.
            var multiFamily = homeTabRegion.Views.FirstOrDefault(v => v.GetType() == typeof(MultiFamilyGroup));
            if (multiFamily != null)
            {
                homeTabRegion.Remove(multiFamily);
            }
        }

        private void UpdateSelectedCacheAndClone(BaseEntity currentChangingEntity, BaseEntity previousChangingEntity)
        {
            SelectedTreeViewItemChangedEventArgs args = new SelectedTreeViewItemChangedEventArgs(this, currentChangingEntity, previousChangingEntity, ShellId, typeof(ProjectsModule).FullName);
            // OldDataProcessedChanges is set to false on the selection-change args before the
            // selection cache is updated.
            args.OldDataProcessedChanges = false;

            UpdateCurrentSelections(args);
            // Must run after UpdateCurrentSelections, because the clone is taken from
            // CachedSelectedObject as that call leaves it.
            CloneEntity(CachedSelectedObject);
        }

        #endregion // update history

        #region Update Node (Update value from project planner)

        /// <summary>
        /// Renames the selected project clone and saves it with the current history records.
        /// Afterwards it refreshes and saves an open projects overview view and signals that a
        /// Project was updated.
        /// </summary>
        private void UpdateProjectFromNode(ProjectPlannerNode projectNode)
        {
            ((Project)_clonedSelectedEntity).Name = projectNode.NodeName;

            var commonService = new CommonService();
            IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();
            commonService.Update(_clonedSelectedEntity, historyRecords);

            var projectOverviewViewModel = GetDataContextFromWorkingRegion<ProjectsOverviewViewModel>();
            if (projectOverviewViewModel != null)
            {
                projectOverviewViewModel.Refresh();
                projectOverviewViewModel.Save();
            }

            SignalEntityAsUpdated(typeof(Project));
        }

        /// <summary>
        /// The selected clone must be a MultiFamilyPhase; only its name is copied from the node
        /// before saving with history.
        /// </summary>
        private void UpdatePhaseFromNode(ProjectPlannerNode phaseNode)
        {
            ((MultiFamilyPhase)_clonedSelectedEntity).Name = phaseNode.NodeName;
            IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();
            _multiFamilyPhaseManagerBC.Update(_clonedSelectedEntity, historyRecords);
        }

        /// <summary>
        /// Besides the name, the level is moved under the phase of the node's parent. This requires
        /// the parent entity to have a database id.
        /// </summary>
        private void UpdateLevelFromNode(ProjectPlannerNode levelNode)
        {
            ((MultiFamilyLevel)_clonedSelectedEntity).Name = levelNode.NodeName;
            ((MultiFamilyLevel)_clonedSelectedEntity).PhaseId = levelNode.Parent.AssociatedEntity.DatabaseId.Value;
            IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();
            _multiFamilyLevelManagerBC.Update(_clonedSelectedEntity, historyRecords);
        }

        private void UpdateOrderTransactionFromNode(ProjectPlannerNode releaseNode)
        {
            // Nothing is written unless the node name differs from the clone's name.
            if (_clonedCurrentOrderTransaction.Name != releaseNode.NodeName)
            {
                _clonedCurrentOrderTransaction.Name = releaseNode.NodeName;
                ((OrderTransaction)_clonedSelectedEntity).Name = releaseNode.NodeName;
                // A shallow-loaded transaction is renamed on the cached objects as well and saved
                // through the shallow update. The returned TimeStamp is copied to both cached
                // references so later saves see the new version.
                if (_clonedCurrentOrderTransaction.ShallowLoaded)
                {
                    CachedCurrentOrderTransaction.Name = releaseNode.NodeName;
                    ((OrderTransaction)CachedSelectedObject).Name = releaseNode.NodeName;
                    CachedCurrentOrderTransaction.TimeStamp = _orderTransactionManagerBC.UpdateShallowLoadedTransaction(CachedCurrentOrderTransaction);
                    ((OrderTransaction)CachedSelectedObject).TimeStamp = CachedCurrentOrderTransaction.TimeStamp;
                }
                else
                {
                    SaveOrderTransaction();
                }
            }
        }

        /// <summary>
        /// Copies structure fields from a planner node onto the selected clone. A shallow-loaded
        /// structure is then mirrored onto the cached selection and saved there; otherwise the
        /// clone is saved through CommonService.
        /// </summary>
        private void UpdateStructureFromNode(ProjectPlannerNode releaseNode, ApplicationSelectionListItem defaultAppSelectionListItem)
        {
            var targetStructure = (Structure)_clonedSelectedEntity;
            _trackingPointManagerBC.RefreshTrackingPoints(targetStructure);
            // A node without a chosen category falls back to the default. If both are null,
            // Category is null and CategoryId becomes Guid.Empty.
            ApplicationSelectionListItem category = releaseNode.SelectedStructureCategory ?? defaultAppSelectionListItem;
            targetStructure.Category = category;
            targetStructure.CategoryId = category?.Id ?? Guid.Empty;
            targetStructure.EstimatedArea = releaseNode.EstimatedArea;
            targetStructure.EstimatedLinealLength = releaseNode.EstimatedLinealLength;
            targetStructure.EstimatedNominalVolume = releaseNode.EstimatedNominalVolume;
            targetStructure.ModelImportPatternBasedOnName = releaseNode.SelectedImportPattern?.Name;
            targetStructure.ModelImportPatternXML = releaseNode.SelectedImportPattern?.XML;
            targetStructure.MultiFamilyLevelId = releaseNode.Parent.AssociatedEntity.DatabaseId;
            targetStructure.Name = releaseNode.StructureName;
            targetStructure.PurchaseOrderNumber = releaseNode.PurchaseOrderNumber;
            // Only Area, LinearLength and NominalVolume product properties take the node's
            // estimates. Other properties keep their values.
            foreach (ProductProperty productProperty in targetStructure.ProductProperties)
            {
                switch (productProperty.Name)
                {
                    case ProductPropertyType.Area:
                        productProperty.Value = releaseNode.EstimatedArea;
                        break;
                    case ProductPropertyType.LinearLength:
                        productProperty.Value = releaseNode.EstimatedLinealLength;
                        break;
                    case ProductPropertyType.NominalVolume:
                        productProperty.Value = releaseNode.EstimatedNominalVolume;
                        break;
                }
            }

            UpdateTrackingPointsFromNode(targetStructure, releaseNode);

            // A shallow clone is not saved itself; its changes are repeated on the cached
            // structure, which the shallow update stores.
            if (targetStructure.ShallowLoaded)
            {
                var structure = (Structure)_cachedSelectedObject;
                _trackingPointManagerBC.RefreshTrackingPoints(structure);
                structure.Category = category;
                structure.CategoryId = category?.Id ?? Guid.Empty;
                structure.ModelImportPatternBasedOnName = releaseNode.SelectedImportPattern?.Name;
                structure.ModelImportPatternXML = releaseNode.SelectedImportPattern?.XML;
                structure.MultiFamilyLevelId = releaseNode.Parent.AssociatedEntity.DatabaseId;
                structure.Name = releaseNode.StructureName;

                // Purchase order numbers are touched only when the value changed. Stored numbers
                // are loaded first; a value that already exists is updated, and a new one is
                // inserted.
                if (structure.PurchaseOrderNumber != releaseNode.PurchaseOrderNumber)
                {
                    structure.GetPurchaseOrderNumbers().AddRange(_purchaseOrderNumberManagerBC.GetPurchaseOrderNumbersByStructureId(structure.DatabaseId.Value));
                    if (structure.GetPurchaseOrderNumbers().Any(p => p.PurchaseOrderNumberValue.Equals(releaseNode.PurchaseOrderNumber)))
                    {
                        structure.PurchaseOrderNumber = releaseNode.PurchaseOrderNumber;
                        _purchaseOrderNumberManagerBC.Update(structure.PurchaseOrderNumbers.First(pon => pon.PurchaseOrderNumberValue.Equals(releaseNode.PurchaseOrderNumber)));
                    }
                    else
                    {
                        structure.PurchaseOrderNumber = releaseNode.PurchaseOrderNumber;
                        _purchaseOrderNumberManagerBC.Insert(structure.PurchaseOrderNumbers.First(pon => pon.PurchaseOrderNumberValue.Equals(releaseNode.PurchaseOrderNumber)));
                    }
                }

                // Estimates and product properties are rewritten only when at least one of the
                // three estimates differs from the node.
                if (structure.EstimatedArea != releaseNode.EstimatedArea || structure.EstimatedLinealLength != releaseNode.EstimatedLinealLength || structure.EstimatedNominalVolume != releaseNode.EstimatedNominalVolume)
                {
                    structure.EstimatedArea = releaseNode.EstimatedArea;
                    structure.EstimatedLinealLength = releaseNode.EstimatedLinealLength;
                    structure.EstimatedNominalVolume = releaseNode.EstimatedNominalVolume;

                    // An empty property list is loaded from storage first, so the values set below
                    // land on the stored properties.
                    if (!structure.ProductProperties.Any())
                    {
                        structure.ProductProperties.AddRange(_productPropertyManagerBC.GetProductPropertiesByStructureId(structure.DatabaseId.Value));
                    }

                    foreach (ProductProperty productProperty in structure.ProductProperties)
                    {
                        switch (productProperty.Name)
                        {
                            case ProductPropertyType.Area:
                                productProperty.Value = releaseNode.EstimatedArea;
                                break;
                            case ProductPropertyType.LinearLength:
                                productProperty.Value = releaseNode.EstimatedLinealLength;
                                break;
                            case ProductPropertyType.NominalVolume:
                                productProperty.Value = releaseNode.EstimatedNominalVolume;
                                break;
                        }
                    }

                    _productPropertyManagerBC.SetProductPropertyValue(structure);
                }
                // Tracking points are applied to the cached structure as well. The TimeStamp
                // returned by the shallow update is stored so later saves see the new version.
                UpdateTrackingPointsFromNode(structure, releaseNode);
                structure.TimeStamp = _structureManagerBC.UpdateShallowLoadedStructure(structure);
            }
            else
            {
                // A fully loaded clone is saved in one call with the current history records.
                var commonService = new CommonService();
                IEnumerable<HistoryRecord> historyRecords = GetHistoryRecords();
                commonService.Update(_clonedSelectedEntity, historyRecords);
            }
        }
        #endregion // Update Node (Update value from project planner)
        #endregion
    }
}
