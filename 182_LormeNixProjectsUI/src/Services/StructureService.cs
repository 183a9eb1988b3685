/*
 * Runs the structure commands of the projects shell. Guard methods decide whether a command is
 * available for the current structure. Each matching action method saves the shell, asks the user
 * to confirm where model data would be replaced, and hands the work to the import/sync service and
 * the structure manager. Link, unlink, copy and tract-master changes publish Prism events and
 * signal the order transaction as updated so that other views can refresh. The multi-link dialog
 * builds a project tree and then replays the chosen roles, parents first, through the private
 * link, unlink, copy and import-pattern helpers. The XML export uploads a file derived from the
 * model to the TalmeRa service through one lazily created requester that all instances share.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Material.BusinessObjects.AccessModels;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.UI.ContextSelection;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Diagnostics;
using LormeNix.Materials.View;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.Projects.UI.Dialogs.MultilinkModel;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.Properties;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.Attachments;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.SortEngine;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Unity;
using Unity.Resolution;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Structure Service
    /// </summary>
    public class StructureService : AuditStructureService, IStructureService
    {
        #region Fields

        /// <summary>
        /// Used to resolve dialogs and view models; ParameterOverride names passed to Resolve must
        /// match the constructor parameter names of the resolved type.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IImportSyncService _importSyncService;
        private readonly IExternalProgramsService _externalProgramsService;
        /// <summary>
        /// Passed to AttachmentSourceFactory so each project, transaction or structure attachment
        /// source can move its folder.
        /// </summary>
        private readonly AttachmentPathUpdater _updater;
        private readonly LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.IStructureManagerBC _structureManagerBC;
        private readonly LormeNix.Admin.UI.SystemConfig.ITreeLabelHelper _labelHelper;
        private readonly ITractGroupService _tractGroupService;
        private readonly IOptionsModelService _optionsModelService;

        /// <summary>
        /// Shared by every StructureService instance and created on first use through the Requester
        /// property, never in the constructor.
        /// </summary>
        private static LormeNix.Common.TalmeRaAPIAccess.TalmeRaRequester _requester;

        #endregion Fields

        #region Constructions

        /// <summary>
        /// The file path, controller, security, import sync and organization configuration
        /// dependencies go to the base class, which supplies _controller and helpers such as
        /// GetStructure, GetOrderTransaction and CanPerformStructureOperation; the import sync
        /// service is also kept here for direct calls.
        /// </summary>
        public StructureService(IUnityContainer container, LormeNix.Common.UI.Services.ICommonDialogService commonDialogService, LormeNix.ProjectManagement.BusinessManagers.IFilepathService filepathService,
                IEventAggregator eventAggregator, IImportSyncService importSyncService, IProjectsController controller, IExternalProgramsService externalProgramsService, AttachmentPathUpdater updater,
                LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService businessOrganizationConfigurationService, ISecurityAPI securityAPI,
                LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures.IStructureManagerBC structureManagerBC, LormeNix.Admin.UI.SystemConfig.ITreeLabelHelper labelHelper,
                ITractGroupService tractGroupService, IOptionsModelService optionsModelService)
            : base(filepathService, controller, securityAPI, importSyncService, businessOrganizationConfigurationService)
        {
            this._container = container;
            this._commonDialogService = commonDialogService;
            this._eventAggregator = eventAggregator;
            this._importSyncService = importSyncService;
            this._externalProgramsService = externalProgramsService;
            this._updater = updater;
            this._structureManagerBC = structureManagerBC;
            this._labelHelper = labelHelper;
            this._tractGroupService = tractGroupService;
            this._optionsModelService = optionsModelService;
        }

        #endregion Constructions

        #region Interface IStructureService

        public bool IsEngineeringApplicationPluginAvailable
        {
            get
            {
                return this._externalProgramsService.IsEngineeringApplicationPlugInAvailable;
            }
        }

        public bool CanAddStructureFiles()
        {
            return this.CanPerformStructureOperation(this.GetStructure());
        }

        public bool CanImportStructure()
        {
            var structure = this.GetStructure();
            // Import also needs the model-application plug-in, and it is refused for a structure
            // that is linked to another one.
            return this.CanPerformStructureOperation(structure) && this._externalProgramsService.IsModelApplicationPlugInAvailable && !structure.IsLinked;
        }

        public bool CanImportTractGroups()
        {
            // Returns a constant true, so ImportTractGroups is gated only by the shell save.
            return true;
        }

        public bool CanImportOptionsModel()
        {
            return true;
        }

        public bool CanImportTruss()
        {
            // Importing trusses depends only on whether the selected item container can take new
            // items, not on the structure's model state.
            return this.CanAddItemToContainer();
        }

        public bool CanRemoveModel()
        {
            var structure = this.GetStructure();
            // A ModelSavedDateTime equal to default(DateTime), i.e. DateTime.MinValue, is how this
            // class tells that no model is saved, so removal needs a saved model on an unlinked
            // structure.
            return this.CanPerformStructureOperation(structure) && structure.ModelSavedDateTime != default(DateTime) && !structure.IsLinked;
        }

        public bool CanLinkModel()
        {
            var structure = this.GetStructure();
            return this.CanPerformStructureOperation(structure) && !structure.IsLinked;
        }

        public bool CanUnlinkModel()
        {
            var structure = this.GetStructure();
            // Unlinking covers both kinds of dependency: a link to another structure (IsLinked) or
            // a tract master (HasTractMaster), and in either case a model must be present.
            return this.CanPerformStructureOperation(structure) && structure.HasModel && (structure.IsLinked || structure.HasTractMaster);
        }

        public bool CanSetTractModel()
        {
            var structure = this.GetStructure();
            // All of these must hold: the structure is not itself a tract master, at least one
            // structure in the cached project has components, and the project category is
            // TractLeadHouseDevelopment; a null Category makes the last test false.
            return this.CanPerformStructureOperation(structure) && !structure.IsTractMaster && this._controller.CachedCurrentProject.OrderTransactions.SelectMany(ot => ot.Structures.Where(st => st.Components.Count > 0)).Any() && this._controller.CachedCurrentProject.Category?.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractLeadHouseDevelopment;
        }

        public bool CanUpdateDesign()
        {
            // When the user has selected an order transaction that holds two or more structures,
            // the answer is true if any operable structure without a saved model has loose truss
            // or beam items; otherwise only the current structure is checked.
            var canUpdateDesign = false;
            if (this._controller.CachedSelectedObject is LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction && this._controller.CachedCurrentOrderTransaction.Structures.Count() > 1)
            {
                foreach (var st in this._controller.CachedCurrentOrderTransaction.Structures)
                {
                    if (this.CanPerformStructureOperation(st))
                    {
                        // Once one structure qualifies, the !canUpdateDesign test skips the item
                        // lookup for the remaining structures, so the result cannot fall back to
                        // false.
                        if (!canUpdateDesign && st.ModelSavedDateTime == default(DateTime))
                        {
                            canUpdateDesign = this.CheckAnyLooseTREs(st);
                        }
                    }
                }
            }
            else
            {
                // GetStructure can return null here, which is tested before the structure is used,
                // so the result stays false.
                var structure = this.GetStructure();
                if (structure != null && this.CanPerformStructureOperation(structure))
                {
                    if (structure.ModelSavedDateTime == default(DateTime))
                    {
                        canUpdateDesign = this.CheckAnyLooseTREs(structure);
                    }
                }
            }

            return canUpdateDesign;
        }

        public void ImportStructure()
        {
            if (this.CanImportStructure())
            {
                // Every action first saves the shell; a failed or cancelled save aborts the action
                // before anything in the model changes.
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.ImportStructure|Projects shell home tab Import Structure selected|");
                    var structure = this.GetStructure();
                    // A structure that follows a tract master has to be detached first; if the
                    // user declines, the import is abandoned.
                    if (structure.HasTractMaster)
                    {
                        // If the user answers Yes, UnlinkModel re-checks its own guards and saves
                        // the shell again before removing the master's model information.
                        var unlinkModelResult = MessageBoxEx.ShowQuestionMessage(Resource.ImportExport_ConfirmUnlinkModelFromCommonPathMaster, MessageBoxEx.MessageBoxExButton.YesNo);
                        if (unlinkModelResult == MessageBoxEx.ResultValue.Yes)
                        {
                            this.UnlinkModel();
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Without a tract master, a saved model is only overwritten after the user
                        // confirms; a structure with no saved model is imported without a prompt.
                        if (structure.ModelSavedDateTime != default(DateTime))
                        {
                            var overwriteResult = MessageBoxEx.ShowQuestionMessage(Resource.ImportExport_ConfirmOverwriteModel, MessageBoxEx.MessageBoxExButton.YesNo);
                            if (overwriteResult.Equals(MessageBoxEx.ResultValue.No))
                            {
                                return;
                            }
                        }
                    }

                    // Audit tracking information is set on the import/sync service before each
                    // call into it, so the changes it makes are attributed to this structure.
                    this.SetImportSyncServiceAuditTrackingInfo(structure);
                    this._importSyncService.ImportModel(structure, this.GetOrderTransaction(), this._controller.PricingEngine, this._controller.CachedCurrentProject.Facility, this._controller.ShellId);
                    // The structure's total price is recalculated after the import, which can
                    // change its components.
                    this._controller.UpdateStructureTotalPrice();
                }
            }
        }

        public void ImportTractGroups()
        {
            if (this.CanImportTractGroups())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.ImportTractGroups||");
                    Log.LogUsage("Dialog Opened:  Import Tract Groups", "Tract Phase 1");
                    // The order transaction is read once so that the dialog and the later import
                    // work on the same instance.
                    var orderTransaction = this.GetOrderTransaction();
                    // The elevation manager lives only for the dialog and the import that follows;
                    // the using block disposes it whether or not the user confirms.
                    using (var elevationManager = new ElevationSelectionListManager())
                    {
                        var dialog = this._container.Resolve<ImportTractGroupsWindow>(new ParameterOverride("orderTransaction", orderTransaction), new ParameterOverride("elevationManager", elevationManager));
                        dialog.Owner = this.FindActiveWindow();
                        var viewModel = dialog.ViewModel;
                        var result = dialog.ShowDialog();
                        // ShowDialog returns a nullable bool, so only an explicit true starts the
                        // import; false or null (window closed) does nothing.
                        if (result == true)
                        {
                            Stopwatch tractGroupImportTimer = Stopwatch.StartNew();
                            // The import uses the model name, tract group options and
                            // production/delivery flag that the dialog's view model holds after it
                            // closes; IncludeProductionAndDeliveryGroups must have a value at this
                            // point.
                            this._tractGroupService.PerformTractGroupImport(viewModel.FullModelName, orderTransaction, this._controller.PricingEngine, viewModel.TractGroupOptions, viewModel.IncludeProductionAndDeliveryGroups.Value, null);
                            tractGroupImportTimer.Stop();
                            // The elapsed time is logged in seconds, e.g. 12.4 for an import that
                            // took twelve and a half seconds.
                            Log.LogPerformance("Tract Group Import", tractGroupImportTimer.Elapsed.TotalSeconds, "Tract Phase 1");
                        }
                    }
                }
            }
        }

        public void ImportOptionsModel()
        {
            if (this.CanImportOptionsModel())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    // Try load mmdl file
                    // *.mmdl
                    var orderTransaction = this.GetOrderTransaction();
                    // The resource format receives the model file pattern (an asterisk plus the
                    // model extension) and an all-files pattern to build the open-file filter.
                    var filter = string.Format(Resource.FileFilter_ImportTractGroups, "*" + Resource.ImportModel_ModelFileExtension, "*.*");
                    // The dialog starts in the transaction's attachment root when one exists; a
                    // null AttachmentPath passes null and leaves the start folder to the dialog
                    // service.
                    if (this._commonDialogService.ShowOpenFileDialog(filter, out string fullModelPath, orderTransaction.AttachmentPath?.RootPath) == true)
                    {
                        // Elevations are read only when the user picks a file; the returned path
                        // goes straight to the options model service.
                        this._optionsModelService.ReadElevationsFromOptionsModel(fullModelPath, orderTransaction, this._controller.PricingEngine);
                    }
                }
            }
        }

        public void ImportTruss()
        {
            if (this.CanImportTruss())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.ImportTruss|Projects shell home tab Component -> Import TRE selected|");
                    var selectedStructure = this.GetStructure();
                    this.SetImportSyncServiceAuditTrackingInfo(selectedStructure);
                    // The source item container comes from the base class; the final false
                    // separates this manual import from the update-design path, which passes true.
                    this._importSyncService.ManuallyImportTrusses(GetSourceItemContainer(), selectedStructure, this.GetOrderTransaction(), this._controller.PricingEngine, this._controller.ShellId, false);
                }
            }
        }

        public void ImportTL()
        {
            // TL import shares the truss guard, so it is available exactly when adding items to
            // the container is allowed.
            if (this.CanImportTruss())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.ImportTL|Projects shell home tab Component -> Import TL selected|");
                    var structure = this.GetStructure();
                    var transaction = this.GetOrderTransaction();
                    this.SetImportSyncServiceAuditTrackingInfo(structure);
                    // A clone of the cached project is passed, so the importer is not handed the
                    // controller's cached instance.
                    this._importSyncService.ImportTL(structure, transaction, (Project)this._controller.CachedCurrentProject.Clone(), this._controller.PricingEngine, this._controller.ShellId);
                }
            }
        }

        public void RemoveModel()
        {
            if (this.CanRemoveModel())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.RemoveModel|Projects shell home tab Remove Model selected|");
                    var structure = this.GetStructure();
                    this.SetImportSyncServiceAuditTrackingInfo(structure);
                    // Unlike LinkModel and CopyModel, this removal is called with true and false
                    // for its two flags.
                    this._importSyncService.RemoveModelFromStructure(structure, this.GetOrderTransaction(), this._controller.PricingEngine, this._controller.ShellId, true, false);
                }
            }
        }

        public void LinkModel()
        {
            if (this.CanLinkModel())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.LinkModel|Projects shell home tab Link Model selected|");
                    var structure = this.GetStructure();

                    // Manual trusses or beams are component items of truss or beam type that are
                    // neither BOM items nor tied to any framing model reference; linking replaces
                    // them, so the user must confirm first.
                    if (this._structureManagerBC.GetComponentItems(structure)
                        .Any(t => !t.FramingModelReferences.Any() && !t.IsBOMItem && (t.Component.ProductType == ProductCategoryEnum.Truss || t.Component.ProductType == ProductCategoryEnum.Beam)))
                    {
                        var removeConfirm = MessageBoxEx.ShowQuestionMessage(Resource.ManualTrusses_RemoveConfirmation, MessageBoxEx.MessageBoxExButton.OKCancel);
                        // Only a Yes result continues; any other answer from the OK/Cancel prompt
                        // ends the command.
                        if (removeConfirm != MessageBoxEx.ResultValue.Yes)
                        {
                            return;
                        }
                    }

                    // The selection dialog offers structures with the full-model behaviour, and
                    // the true argument lets it offer more than one context.
                    var contextSelectionDialog = this._commonDialogService.ShowMultiContextSelectionDialog(BusinessObjectStructure, this._controller.ManagementUserSettings, ContextSelectionBehaviour.FullModel, true);
                    if (contextSelectionDialog.HasSelectedEntity)
                    {
                        // Linking a structure to itself is rejected with an error before any model
                        // is removed.
                        if (contextSelectionDialog.SelectedEntity.Id == structure.Id)
                        {
                            MessageBoxEx.ShowErrorMessage(Fusion.Resources.Resource.Structure_Link_InvalidSelf);
                            return;
                        }

                        // The public command always passes the current order transaction and asks
                        // for an immediate sync.
                        this.LinkModel(structure, contextSelectionDialog.SelectedEntity.Id, contextSelectionDialog.SelectedEntity.DatabaseId, this.GetOrderTransaction(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Links structure to the parent given by linkParentId in a fixed order: remove the current
        /// model, link through the structure manager, then sync or flag a sync, and finally publish
        /// status events. linkParentDBId must have a value, because .Value is read without a check.
        /// </summary>
        private void LinkModel(Structure structure, Guid linkParentId, long? linkParentDBId, OrderTransaction orderTransaction, bool processSync, bool? clearStructure = null)
        {
            if (structure == null)
            {
                return;
            }

            // The multi-link dialog passes null, so the owning transaction is found in the cached
            // project by matching TransactionsDbId and then cloned; First throws if no transaction
            // matches.
            if (orderTransaction == null)
            {
                orderTransaction = this._controller.GetClonedEntity(this._controller.CachedCurrentProject.GetOrderTransactions().First(ot => ot.DatabaseId == structure.TransactionsDbId)) as OrderTransaction;
            }

            // The existing model has to be removed before linking; if removal returns false the
            // method stops silently and no link is made.
            var isModelRemoved = this._importSyncService.RemoveModelFromStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, false, true, clearStructure);
            if (isModelRemoved)
            {
                // The old link target is captured before LinkStructure changes it, so that its
                // view can be told it lost a child.
                var previousLinkedStructureId = structure.LinkedStructureId;
                var brokenRules = this._structureManagerBC.LinkStructure(structure, linkParentId, linkParentDBId.Value, orderTransaction);
                // A null or empty broken-rule list means the link succeeded; otherwise only the
                // first rule's message is shown.
                if (brokenRules == null || !brokenRules.Any())
                {
                    if (processSync)
                    {
                        this._importSyncService.SyncModelToStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, null);
                    }
                    else
                    {
                        // Without an immediate sync, a notification is published only when the
                        // structure already has a saved model, so a structure that has never held
                        // a model raises no sync prompt.
                        if (structure.ModelSavedDateTime != default(DateTime))
                        {
                            this._eventAggregator.GetEvent<SyncIsRequiredNotificationEvent>().Publish(new SyncIsRequiredNotificationEventArgs(structure.Id, structure.ModelId));
                        }
                    }

                    // Status events go to the structure, to its new parent and, if there was one,
                    // to its previous parent, so each affected tree node can refresh.
                    this._eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
                    this._eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(linkParentId));
                    if (previousLinkedStructureId != null)
                    {
                        this._eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(previousLinkedStructureId.Value));
                    }

                    // Signalling the OrderTransaction type marks the transaction as updated for
                    // the controller.
                    this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(brokenRules.First().ErrorMessage);
                }
            }
        }

        public void UnlinkModel()
        {
            Log.Info("StructureService.UnlinkModel|Projects shell home tab Unlink Model selected|");
            // The public entry point passes the current structure and transaction and always
            // syncs; the private overload repeats the guard checks and the shell save.
            this.UnlinkModel(this.GetStructure(), this.GetOrderTransaction(), true);
        }

        /// <summary>
        /// Detaches structure from either a link parent or a tract master. Nothing happens unless
        /// the structure is operable, has a model, is linked or follows a master, and the shell
        /// save succeeds.
        /// </summary>
        private void UnlinkModel(Structure structure, OrderTransaction orderTransaction, bool processSync)
        {
            if (structure == null)
            {
                return;
            }

            if (this.CanPerformStructureOperation(structure) && structure.HasModel && (structure.IsLinked || structure.HasTractMaster) && this._controller.ExecuteShellSave(false))
            {
                if (orderTransaction == null)
                {
                    orderTransaction = this._controller.GetClonedEntity(this._controller.CachedCurrentProject.GetOrderTransactions().First(ot => ot.DatabaseId == structure.TransactionsDbId)) as OrderTransaction;
                }

                // A LinkedStructureId means an ordinary link; without one, the structure reached
                // this point only through HasTractMaster.
                if (structure.LinkedStructureId != null)
                {
                    // The parent's id is kept before UnlinkStructure clears the link, so the
                    // former parent can still be notified.
                    var previousLinkedStructureId = structure.LinkedStructureId.Value;
                    var brokenRules = this._structureManagerBC.UnlinkStructure(structure);
                    if (brokenRules == null || !brokenRules.Any())
                    {
                        if (processSync)
                        {
                            this._importSyncService.SyncModelToStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, null);
                        }

                        this._eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(structure.Id));
                        this._eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(previousLinkedStructureId));
                        this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                    }
                    else
                    {
                        // The generic unlink error is shown unless the first broken rule is a
                        // FilePathBrokenRule, whose own message is more specific.
                        var errorMessage = Fusion.Resources.Resource.Structure_Unlink_Error;
                        if (brokenRules.First() is FilePathBrokenRule)
                        {
                            errorMessage = ((FilePathBrokenRule)brokenRules.First()).ErrorMessage;
                        }

                        MessageBoxEx.ShowErrorMessage(errorMessage);
                    }
                }
                else
                {
                    if (structure.HasTractMaster)
                    {
                        // The master's model is looked up by the structure's ModelId, which must
                        // be set; its full path tells the import/sync service which model
                        // information to strip from the common-path structure.
                        var masterModel = ManagerBCMapper.Instance.GetManagerBC<ModelManagerBC, Model>().Get(structure.ModelId.Value);
                        this._importSyncService.RemoveModelInfoFromCommonPathStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, masterModel.ModelPath.FullPath);
                        // The structure is detached from its master only after the model
                        // information has been removed.
                        this._structureManagerBC.UnsetStructureFromMaster(structure);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces structure's model with a copy of linkParent's model, then re-links and re-syncs
        /// any structures in linkTreeObjects that are linked to structure. Every AssociatedEntity
        /// in linkTreeObjects must be a Structure, because each is cast without a check.
        /// </summary>
        private void CopyModel(Structure structure, Structure linkParent, List<LinkTreeObject> linkTreeObjects, bool processSync, bool? clearStructure = null)
        {
            if (structure == null || linkParent == null)
            {
                return;
            }

            Log.Info("StructureService.CopyModel|Projects shell home tab Copy Model selected|");
            // The owning transaction is always found from the cached project and cloned here;
            // unlike LinkModel, no caller-supplied transaction is accepted.
            var orderTransaction = this._controller.GetClonedEntity(this._controller.CachedCurrentProject.GetOrderTransactions().First(ot => ot.DatabaseId == structure.TransactionsDbId)) as OrderTransaction;
            var isModelRemoved = this._importSyncService.RemoveModelFromStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, false, true, clearStructure);
            if (!isModelRemoved)
            {
                return;
            }

            var copyModelBrokenRules = this._structureManagerBC.CopyModel(structure, linkParent);
            if (copyModelBrokenRules == null || !copyModelBrokenRules.Any())
            {
                if (processSync)
                {
                    this._importSyncService.SyncModelToStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, null);
                    this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                    // With an immediate sync, each structure linked to this one gets its own
                    // cloned transaction, is re-linked to the updated structure and is synced, so
                    // the copied model reaches the link children straight away.
                    foreach (var childStructure in linkTreeObjects.Select(x => x.AssociatedEntity).Where(childStructure => ((Structure)childStructure).IsLinked && ((Structure)childStructure).LinkedStructureId == structure.Id))
                    {
                        var childOrderTransaction = this._controller.GetClonedEntity(this._controller.CachedCurrentProject.GetOrderTransactions().First(ot => ot.DatabaseId == ((Structure)childStructure).TransactionsDbId)) as OrderTransaction;
                        // The structure is taken from the cloned transaction rather than the tree
                        // entry, so the sync works on the clone's instance.
                        var currStructure = childOrderTransaction.Structures.First(str => str.Id == childStructure.Id);
                        currStructure.Link(structure);
                        this._importSyncService.SyncModelToStructure(currStructure, childOrderTransaction, this._controller.PricingEngine, this._controller.ShellId, null);
                        this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                    }
                }
                else
                {
                    // Without an immediate sync, the copied structure and each structure linked to
                    // it are re-linked in place and only flagged as needing a sync; the null model
                    // id leaves the model unidentified in the notification.
                    this._eventAggregator.GetEvent<SyncIsRequiredNotificationEvent>().Publish(new SyncIsRequiredNotificationEventArgs(structure.Id, null));
                    foreach (var childStructure in linkTreeObjects.Select(x => x.AssociatedEntity).Where(childStructure => ((Structure)childStructure).IsLinked && ((Structure)childStructure).LinkedStructureId == structure.Id))
                    {
                        ((Structure)childStructure).Link(structure);
                        this._eventAggregator.GetEvent<SyncIsRequiredNotificationEvent>().Publish(new SyncIsRequiredNotificationEventArgs(((BaseEntity)childStructure).Id, null));
                    }
                }
            }
            else
            {
                MessageBoxEx.ShowErrorMessage(copyModelBrokenRules.First().ErrorMessage);
            }
        }

        /// <summary>
        /// Saves an import-pattern change that the caller has already written onto structure, and
        /// syncs the model only when asked to and when a model exists to sync.
        /// </summary>
        private void UpdateImportPattern(Structure structure, bool processSync, bool modelExists)
        {
            if (structure == null)
            {
                return;
            }

            Log.Info("StructureService.UpdateImportPattern|Projects shell home tab Update Import Pattern selected|");
            if (this.CanPerformStructureOperation(structure) && this._controller.ExecuteShellSave(false))
            {
                var orderTransaction = this._controller.GetClonedEntity(this._controller.CachedCurrentProject.GetOrderTransactions().First(ot => ot.DatabaseId == structure.TransactionsDbId)) as OrderTransaction;
                var brokenRules = this._structureManagerBC.Update(structure);
                // The import-pattern event is published right after the update, before the broken
                // rules are checked, so listeners are told even when the update reports problems.
                this._eventAggregator.GetEvent<StructureImportPatternChangedEvent>().Publish(new StructureImportPatternChangedEventArgs(structure.Id));
                if (brokenRules == null || !brokenRules.Any())
                {
                    if (processSync && modelExists)
                    {
                        this._importSyncService.SyncModelToStructure(structure, orderTransaction, this._controller.PricingEngine, this._controller.ShellId, null);
                    }

                    this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(brokenRules.First().ErrorMessage);
                }
            }
        }

        public void OpenMultilinkModelDialog()
        {
            // The dialog is skipped when there is no current project, no order transactions, or no
            // structure in any transaction.
            if (this._controller.CachedCurrentProject == null || !this._controller.CachedCurrentProject.GetOrderTransactions().Any() || !this._controller.CachedCurrentProject.GetOrderTransactions().SelectMany(ot => ot.GetStructures()).Any())
            {
                return;
            }

            Log.Info("StructureService.OpenMultilinkModelDialog|Projects shell home tab Open multi-link model dialog selected|");
            var linkTreeObjects = new List<LinkTreeObject>();

            // The tree has a single root built from the whole cached project;
            // GenerateLinkTreeObject fills in the rest recursively.
            linkTreeObjects.Add(this.GenerateLinkTreeObject(this._controller.CachedCurrentProject));

            var dlg = new MultilinkModelDialog();
            // The current structure is passed as the dialog's initial selection.
            dlg.ViewModel = this._container.Resolve<MultilinkModelDialogViewModel>(new ParameterOverride("linkTreeObjects", linkTreeObjects), new ParameterOverride("selectedStructure", this.GetStructure()));
            dlg.Owner = this.FindActiveWindow();
            var dialogResult = dlg.ShowDialog();
            // The sync choice is read from the view model even on cancel, but it is only used on
            // the confirmed path.
            var processSync = dlg.ViewModel.ProcessSync;
            if (dialogResult.HasValue && dialogResult.Value)
            {
                List<LinkTreeObject> sortedLinkTreeObjects = new List<LinkTreeObject>();
                // The leaves sit at different depths: a multi-family tree is project, phase,
                // level, release and then the release's children (five levels), while the other
                // trees are project, order transaction, structure (three levels). The chosen depth
                // has to match the way GenerateLinkTreeObject built the tree.
                if (dlg.ViewModel.IsMultiFamily)
                {
                    sortedLinkTreeObjects = (from obj1 in linkTreeObjects
                                             from obj2 in obj1.Children
                                             from obj3 in obj2.Children
                                             from obj4 in obj3.Children
                                             from obj5 in obj4.Children
                                             select obj5).ToList();
                }
                else
                {
                    sortedLinkTreeObjects = (from obj1 in linkTreeObjects
                                             from obj2 in obj1.Children
                                             from obj3 in obj2.Children
                                             select obj3).ToList();
                }

                // Entries whose role includes the Parent flag sort ahead of the others, so parents
                // are unlinked or updated before children link or copy from them; for example,
                // roles [LinkChild, Parent] become [Parent, LinkChild]. List.Sort is not stable,
                // so the order among non-parent entries is not kept.
                sortedLinkTreeObjects.Sort((obj1, obj2) => (obj1.LinkRole == obj2.LinkRole) ? 0 : ((obj1.LinkRole.HasFlag(LinkTreeRole.Parent)) ? -1 : 1));
                // The wait cursor covers the whole replay loop and is cleared after it.
                Mouse.OverrideCursor = Cursors.Wait;
                foreach (var lto in sortedLinkTreeObjects)
                {
                    var structure = lto.AssociatedEntity as Structure;
                    var linkParent = (lto.LinkParent?.AssociatedEntity as Structure);
                    // Each step works on a clone from the controller, so the tree's entity stays
                    // as it was for the role checks below.
                    Structure currStructure = this._controller.GetClonedEntity(structure) as Structure;

                    bool currIsImportPatternUpdate = false;
                    if (lto.ImportPattern != null)
                    {
                        // A pattern counts as changed only when its name differs; for example, a
                        // clone with pattern "Std" and a tree pattern named "Std" leaves the XML
                        // untouched.
                        currIsImportPatternUpdate = (currStructure.ModelImportPatternBasedOnName != lto.ImportPattern.Name);
                        if (currIsImportPatternUpdate)
                        {
                            currStructure.ModelImportPatternBasedOnName = lto.ImportPattern.Name;
                            currStructure.ModelImportPatternXML = lto.ImportPattern.XML;
                        }
                    }

                    // A linked structure whose new role is None or Parent is unlinked, and nothing
                    // else runs for it in this pass.
                    if (structure.LinkedStructureId != null)
                    {
                        if (lto.LinkRole == LinkTreeRole.None || lto.LinkRole == LinkTreeRole.Parent)
                        {
                            this.UnlinkModel(currStructure, null, processSync);
                            continue;
                        }
                    }

                    if (lto.LinkRole == LinkTreeRole.LinkChild)
                    {
                        // A link child is re-linked only when it is not linked yet or is linked to
                        // a different parent; a structure already linked to the chosen parent
                        // falls through to the copy or pattern checks.
                        if (structure.LinkedStructureId == null || (structure.LinkedStructureId != null && lto.LinkParent.AssociatedEntity.Id != structure.LinkedStructureId.Value))
                        {
                            this.LinkModel(currStructure, linkParent.Id, linkParent.DatabaseId, null, processSync, lto.ClearStructure);
                            continue;
                        }
                    }

                    // For example, a structure already linked to its chosen parent, whose pattern
                    // name changed and whose role lacks CopyChild, reaches the UpdateImportPattern
                    // branch and is saved with the new pattern.
                    if (lto.LinkRole.HasFlag(LinkTreeRole.CopyChild))
                    {
                        // The sorted list is passed so that CopyModel can find the structures
                        // linked to this one among the same leaves.
                        this.CopyModel(currStructure, linkParent, sortedLinkTreeObjects, processSync, lto.ClearStructure);
                    }
                    else if (currIsImportPatternUpdate)
                    {
                        this.UpdateImportPattern(currStructure, processSync, lto.ModelExists);
                    }
                }

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Builds a LinkTreeObject for associatedEntity and, recursively, for its children. A
        /// multi-family project branches into phases, levels and releases; any other project
        /// branches into order transactions and their structures. The label comes from the tree
        /// label helper and falls back to the entity's Reference or Name.
        /// </summary>
        private LinkTreeObject GenerateLinkTreeObject(BaseEntity associatedEntity)
        {
            IEnumerable<LinkTreeObject> children = null;
            var displayValue = string.Empty;
            if (associatedEntity is Project prj)
            {
                // The project category decides the tree shape, and Category is dereferenced
                // without a null check here.
                if (prj.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilyTruss || prj.Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.MultiFamilySource)
                {
                    children = from ph in prj.GetPhases()
                               select GenerateLinkTreeObject(ph);
                }
                else
                {
                    children = from ot in prj.GetOrderTransactions()
                               select GenerateLinkTreeObject(ot);
                }

                // TryGetDisplayValue writes displayValue through out, so the string.Empty default
                // is only kept for entity types that match none of these branches.
                if (!this._labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Project, associatedEntity.Id, out displayValue))
                {
                    displayValue = prj.Reference;
                }
            }
            else if (associatedEntity is OrderTransaction ordTran)
            {
                children = from st in ordTran.GetStructures()
                           select GenerateLinkTreeObject(st);

                if (!this._labelHelper.TryGetDisplayValue(TreeBusinessObjectType.OrderTransaction, associatedEntity.Id, out displayValue))
                {
                    displayValue = ordTran.Reference;
                }
            }
            else if (associatedEntity is Structure structure)
            {
                if (!this._labelHelper.TryGetDisplayValue(TreeBusinessObjectType.Structure, associatedEntity.Id, out displayValue))
                {
                    displayValue = structure.Reference;
                }
            }
            else if (associatedEntity is MultiFamilyPhase mpValue)
            {
                children = from lvl in mpValue.Levels
                           select GenerateLinkTreeObject(lvl);

                if (!this._labelHelper.TryGetDisplayValue(TreeBusinessObjectType.MultiFamilyPhase, associatedEntity.Id, out displayValue))
                {
                    displayValue = mpValue.Name;
                }
            }
            else if (associatedEntity is MultiFamilyLevel mlValue)
            {
                children = from re in mlValue.GetReleases()
                           select GenerateLinkTreeObject(re);

                if (!this._labelHelper.TryGetDisplayValue(TreeBusinessObjectType.MultiFamilyLevel, associatedEntity.Id, out displayValue))
                {
                    displayValue = mlValue.Name;
                }
            }

            // The LINQ child queries are deferred and run only when AddRange enumerates them,
            // which builds the whole subtree before this node is returned.
            var lto = new LinkTreeObject(associatedEntity, displayValue);
            if (children != null)
            {
                lto.Children.AddRange(children);
            }

            return lto;
        }

        public void SetTractModel()
        {
            if (this.CanSetTractModel())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.SetTractModel|Projects shell home tab Set Tract Model selected|");
                    var structure = this.GetStructure();
                    var transaction = this.GetOrderTransaction();

                    if (this._structureManagerBC.GetComponentItems(structure)
                        .Any(t => !t.FramingModelReferences.Any() && !t.IsBOMItem && (t.Component.ProductType == ProductCategoryEnum.Truss || t.Component.ProductType == ProductCategoryEnum.Beam)))
                    {
                        var removeConfirm = MessageBoxEx.ShowQuestionMessage(Resource.ManualTrusses_RemoveConfirmation, MessageBoxEx.MessageBoxExButton.OKCancel);
                        if (removeConfirm != MessageBoxEx.ResultValue.Yes)
                        {
                            return;
                        }
                    }

                    // The tract model selection view gets the cached project, and the master
                    // chosen there decides which model is imported.
                    var selectMasterModelDlg = this._container.Resolve<TractModelSelectionView>(new ParameterOverride("project", this._controller.CachedCurrentProject));
                    var dialogResult = selectMasterModelDlg.ShowDialog();
                    if (dialogResult == true)
                    {
                        // The current model is removed before the master's model is applied; if
                        // removal fails, no tract change is made.
                        if (this._importSyncService.RemoveModelFromStructure(structure, transaction, this._controller.PricingEngine, this._controller.ShellId, false, true))
                        {
                            var masterDBId = selectMasterModelDlg.ViewModel.MasterDBId;
                            // The master structure's Guid is looked up from its database id, and a
                            // value must exist, since .Value is read.
                            Guid? masterModelId = new Guid?(this._structureManagerBC.GetStructureIdFromDbId(masterDBId).Value);

                            DirectoryPath modelPath;
                            // SetTractModel returns the master's model location through modelPath,
                            // and the following import reads its FilePath.
                            var brokenRules = this._structureManagerBC.SetTractModel(transaction, structure, masterDBId, selectMasterModelDlg.ViewModel.MasterPath, selectMasterModelDlg.ViewModel.SelectedModel, out modelPath);
                            if (brokenRules == null || !brokenRules.Any())
                            {
                                var mgmtSchemeMgr = ManagerBCMapper.Instance.GetManagerBC<MgmtSchemeManagerBC, MgmtScheme>();
                                var structureTalmeRa = this._structureManagerBC.Get(masterModelId.Value);
                                // The import pattern is taken from the master structure's pattern
                                // name within the current project's facility, so the tract
                                // structure imports with the same pattern as its master.
                                var masterModelFactorySchemeNode = mgmtSchemeMgr.GetStructureBasePattern(structureTalmeRa.ModelImportPatternBasedOnName, this._controller.CachedCurrentProject.FacilityId);
                                // The import arguments combine this structure and transaction with
                                // the master's pattern node, its XML and the master model file.
                                var importModelArgs = new ImportModelArgs(transaction, structure, masterModelFactorySchemeNode, this._controller.PricingEngine, true, false, modelPath.FilePath, masterModelFactorySchemeNode.XML, this._controller.ShellId);
                                this._importSyncService.PerformModelImport(importModelArgs);
                                // Both the tract structure and its master are notified so that
                                // each one's tract status can refresh.
                                this._eventAggregator.GetEvent<TractMasterStatusChangedEvent>().Publish(new TractMasterStatusChangedEventArgs(structure.Id));
                                if (masterModelId.HasValue)
                                {
                                    this._eventAggregator.GetEvent<TractMasterStatusChangedEvent>().Publish(new TractMasterStatusChangedEventArgs(masterModelId.Value));
                                }

                                this._controller.SignalEntityAsUpdated(typeof(OrderTransaction));
                            }
                            else
                            {
                                MessageBoxEx.ShowErrorMessage(brokenRules.First().ErrorMessage);
                            }
                        }
                    }
                }
            }
        }

        public void UpdateDesign()
        {
            if (this.CanUpdateDesign())
            {
                var shellSaveResult = this._controller.ExecuteShellSave(false);
                if (shellSaveResult)
                {
                    Log.Info("StructureService.UpdateDesign|Projects shell home tab Update Design selected|");
                    var historyRecords = new List<HistoryRecord>();
                    var transaction = this.GetOrderTransaction();
                    // The branch test matches CanUpdateDesign: an order transaction selected with
                    // two or more structures lets the user choose which structures to update.
                    if (this._controller.CachedSelectedObject is LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction && this._controller.CachedCurrentOrderTransaction.Structures.Count() > 1)
                    {
                        var structureSelectorView = this._container.Resolve<StructureSelectorView>(new ParameterOverride("isSyncModel", false));
                        var dialogResult = structureSelectorView.ShowDialog();
                        if (dialogResult == true)
                        {
                            foreach (var structureWrapper in structureSelectorView.ViewModel.StructureWrappers)
                            {
                                if (structureWrapper.IsSelected)
                                {
                                    this.SetImportSyncServiceAuditTrackingInfo(structureWrapper.Structure);
                                    // File locations are refreshed before each import; any broken
                                    // rules are shown, but the import still runs for that
                                    // structure.
                                    var brokenRules = this.RefreshFileLocations(structureWrapper.Structure);
                                    if (brokenRules.Any())
                                    {
                                        MessageBoxEx.ShowErrorMessages(Resource.UpdateStructurePath_UpdateProblemsMessage, brokenRules);
                                    }

                                    // Each selected structure is both the source container and the
                                    // target, and the true flag marks the call as a design update.
                                    this._importSyncService.ManuallyImportTrusses(structureWrapper.Structure, structureWrapper.Structure, this.GetOrderTransaction(), this._controller.PricingEngine, this._controller.ShellId, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        var structure = this.GetStructure();

                        this.SetImportSyncServiceAuditTrackingInfo(structure);
                        this._importSyncService.ManuallyImportTrusses(this.GetSourceItemContainer(), structure, this.GetOrderTransaction(), this._controller.PricingEngine, this._controller.ShellId, true);
                    }

                    (new CommonService()).Update(transaction, historyRecords);
                }
            }
        }

        /// <summary>
        /// Uses the AttachmentPathUpdater to attempt to move all
        /// file attachments for the project/ordertransaction/structure.
        /// </summary>
        public void UpdateFilePaths()
        {
            Log.Info("StructureService.UpdateFilePaths|Projects shell home tab Update File Paths selected|");

            if (this._controller.CachedSelectedObject is Project project)
            {
                // The project is cloned before paths are moved, and the transactions walked below
                // come from that clone, so the cached selected object is not changed directly.
                var clone = (Project)project.Clone();
                this.UpdateAttachmentPath(AttachmentSourceFactory.Create(clone, this._updater));
                // Paths are updated top-down, project before its transactions and each transaction
                // before its structures.
                foreach (var tx in clone.OrderTransactions)
                {
                    this.UpdateTransactionPaths(tx);
                }
            }
            else if (this._controller.CachedSelectedObject is OrderTransaction tx)
            {
                // Any other selection type leaves all paths untouched.
                this.UpdateTransactionPaths((OrderTransaction)tx.Clone());
            }
            else if (this._controller.CachedSelectedObject is Structure structure)
            {
                this.UpdateStructurePaths((Structure)structure.Clone());
            }
        }

        public void ShowAddStructureFilesDialog()
        {
            // The window is resolved with the current structure injected under the "structure"
            // constructor parameter.
            StructureFileSelectionWindow fileSelector = this._container.Resolve<StructureFileSelectionWindow>(new ParameterOverride("structure", this.GetStructure()));
            fileSelector.ShowDialog();
        }

        /// <summary>
        /// Reads release group and levels from model (.mmdl), updates new groups and levels from imported file
        /// and returns updated XML in the passed in parameter + releaseGroupLevelFilterXML.
        /// </summary>
        /// <param name="fullModelPath">The full model path</param>
        /// <param name="useAlternateDesignPath">If using an alternate design path.</param>
        /// <param name="modelImportPatternXML">The model import pattern XML</param>
        /// <param name="releaseGroupLevelFilterXML">The release group level filter XML</param>
        /// <param name="packagesFilterXML">The packages and options filter XML</param>
        /// <param name="bomShoppingCartsFilterXML">The BOM shopping carts filter XML</param>
        public static void ReadLevelAndGroupInfoFromModel(string fullModelPath, bool useAlternateDesignPath, string modelImportPatternXML, ref string releaseGroupLevelFilterXML, ref string packagesFilterXML, ref string bomShoppingCartsFilterXML)
        {
            // Nothing happens, and all three ref strings stay as passed in, unless the path is
            // non-blank, the file exists and a model-application plug-in is available.
            if (!string.IsNullOrWhiteSpace(fullModelPath) && FileSystemLogger.File.Exists(fullModelPath, "ReadLevelAndGroupInfoFromModel"))
            {
                var modelApp = PluginProvider.GetModelApplicationPlugIn(useAlternateDesignPath);

                if (modelApp != null)
                {
                    LormeNix.Integration.FramingModel.IModelSyncFilters syncFilters = null;

                    try
                    {
                        // A failure to read the filters is handed to the shared exception helper,
                        // and the null result then skips every update below.
                        syncFilters = modelApp.GetSynchronizationFilters(fullModelPath);
                    }
                    catch (Exception e)
                    {
                        Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(e);
                    }

                    if (syncFilters != null)
                    {
                        // Cache info to determine missing levels/folders from model file
                        var modelReleaseGroups = syncFilters.ReleaseGroups;
                        var modelLevels = syncFilters.Levels;

                        // The import pattern nodes and the release-group/level settings are parsed
                        // from their XML strings so that new groups and levels found in the model
                        // can be merged into them.
                        var importPatternNodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(modelImportPatternXML);
                        var releaseGroupLevelSettingNode = MgmtSchemeManagerBC.GetReleaseGroupLevelSettingNodesFromString(releaseGroupLevelFilterXML);

                        // Update database folders/levels
                        MgmtSchemeManagerBC.UpdateReleaseGroupSettings(modelReleaseGroups, modelLevels, importPatternNodes, releaseGroupLevelSettingNode.ChildImportTemplateNodes);

                        // Convert database levels back into xml
                        releaseGroupLevelFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(releaseGroupLevelSettingNode);

                        // Re-read package/options settings
                        if (!string.IsNullOrWhiteSpace(packagesFilterXML))
                        {
                            // Package settings are parsed and serialized again only when XML for
                            // them was supplied; blank input is returned unchanged.
                            var packagesOptionsSettingNode = MgmtSchemeManagerBC.GetPackageSettingsFromString(packagesFilterXML);
                            packagesFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(packagesOptionsSettingNode);
                        }

                        // Cache info to determine missing BOM shopping carts from model file
                        var modelShoppingCarts = syncFilters.BOMShoppingCartGroups;

                        // Update database shopping carts
                        var shoppingCartsSettingNode = MgmtSchemeManagerBC.GetBOMShoppingCartSettingsFromString(bomShoppingCartsFilterXML);
                        // Shopping carts are merged the same way as release groups, against the
                        // same import pattern nodes, and bomShoppingCartsFilterXML is rewritten
                        // even when it was passed in empty.
                        MgmtSchemeManagerBC.UpdateBOMShoppingCartSettings(modelShoppingCarts, importPatternNodes, shoppingCartsSettingNode.ChildImportTemplateNodes);

                        // Convert database shopping carts back into xml
                        bomShoppingCartsFilterXML = MgmtSchemeManagerBC.GetStringFromImportGroupLevelSettingNodes(shoppingCartsSettingNode);
                    }
                }
            }
        }

        public Structure GetExistingStructure()
        {
            // Exposes the base class's current structure through the interface; it can return null
            // in the same cases GetStructure does.
            return this.GetStructure();
        }

        /// <summary>
        /// Returns true when the structure has any truss or beam component item. For example, items
        /// [Beam] give false on the truss test and then true on the beam test, while an empty list
        /// gives false.
        /// </summary>
        private bool CheckAnyLooseTREs(Structure structure)
        {
            var items = _structureManagerBC.GetItems(structure).OfType<ComponentItem>().ToList();
            if (!items.Any(x => x.Component.ProductType == ProductCategoryEnum.Truss))
            {
                return items.Any(x => x.Component.ProductType == ProductCategoryEnum.Beam);
            }

            return true;
        }

        private void UpdateAttachmentPath(IAttachmentsSource source)
        {
            // Attachments are moved only when the source reports a new path; otherwise neither a
            // move nor a directory refresh happens.
            if (source.IsNewAttachmentPathAvailable())
            {
                // Broken rules from the move are shown, but the root directory information is
                // still refreshed afterwards.
                var attachmentDirectoryBrokenRules = source.MoveAttachmentPath(true);
                if (attachmentDirectoryBrokenRules.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.Attachment_FolderPathInvalidTitle, attachmentDirectoryBrokenRules);
                }

                source.CreateRootDirectoryInfo();
            }
        }

        private void UpdateTransactionPaths(OrderTransaction transaction)
        {
            this.UpdateAttachmentPath(AttachmentSourceFactory.Create(transaction, this._updater));
            foreach (var structure in transaction.Structures)
            {
                this.UpdateStructurePaths(structure);
            }
        }

        /// <summary>
        /// Move all attachments to correct structure attachment location.
        /// Refresh input file and plan file names.
        /// </summary>
        /// <param name="structure">structure input file to be extracted</param>
        private void UpdateStructurePaths(Structure structure)
        {
            // The attachment folder is moved before file locations are refreshed, so the refresh
            // sees the new location.
            this.UpdateAttachmentPath(AttachmentSourceFactory.Create(structure, this._updater));
            this.RefreshFileLocations(structure);
        }

        public void ExportTalmeRaXML()
        {
            var structure = this.GetStructure();

            // The model path is looked up by the structure's database id, which must have a value.
            var path = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);

            var localModelFile = path.FilePath;
            // The XML file name comes from the model path with ".mmdl" replaced by ".prod.xml",
            // e.g. Plan.mmdl gives Plan.prod.xml; string.Replace changes every occurrence, not
            // only the extension.
            var xmlFile = path.FilePath.Replace(".mmdl", ".prod.xml");
            var xmlFileName = path.FileName.Replace(".mmdl", ".prod.xml");

            var dialog = new ExportBccXmlTreeWindow(localModelFile);
            dialog.ShowDialog();
            // A cancelled or closed level selection ends the export before the service is
            // contacted.
            if (!dialog.DialogResult.HasValue || !dialog.DialogResult.Value)
            {
                return;
            }

            var selectedLevels = dialog.GetSelectedLevels();
            var selectedUdmls = dialog.GetSelectedUDMLs();

            var serviceLocation = TalmeRaStrings.DefaultTalmeRaClientAddress;

            // The service is asked for its locations and projects, the user picks a project name
            // and location, and a false result (no name or no valid location) ends the export.
            if (!this.GetProjectNamesFromTalmeRa(structure, serviceLocation, out string projectName, out int locationOrgId, out string address, out bool createNewProject))
            {
                return;
            }

            // The project is created or the existing attachment prepared before the export runs,
            // so a failure here means no XML file is generated.
            if (!this.GetTalmeRaProject(serviceLocation, projectName, locationOrgId, address, createNewProject, out IProjectDTO projectResponse, out IFileRequestDTO existingProjectResponse))
            {
                return;
            }

            // The wait cursor is set through Windows Forms here, unlike the multi-link dialog,
            // which uses the WPF Mouse.OverrideCursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The export writes the XML next to the model; the upload below checks that this file
            // exists.
            ManagementAdapter.ManagementAdapter.RunExportBCCXML(localModelFile, selectedLevels, selectedUdmls);

            // Upload needs either a created project with a positive id or a prepared attachment,
            // plus a positive organization id.
            if ((projectResponse != null && projectResponse.ProjectId > 0) || existingProjectResponse != null)
            {
                if (locationOrgId > 0)
                {
                    if (Requester != null && FileSystemLogger.File.Exists(xmlFile, "ExportTalmeRaXML"))
                    {
                        var attachmentString = TalmeRaHelper.GetAttachmentString(BCCLocationAttachmentType.MaterialList);

                        // A new project gets a newly posted attachment. An existing project reuses
                        // the update-attachment response from GetTalmeRaProject.
                        var newAttachmentRequestDTO = createNewProject ? Requester.PostNewAttachment(serviceLocation, locationOrgId, projectResponse.ProjectId, attachmentString, xmlFileName, string.Empty, "Sample Request #1", System.IO.TextWriter.Null) : existingProjectResponse;

                        if (newAttachmentRequestDTO != null)
                        {
                            Requester.InitiateUpload(newAttachmentRequestDTO, xmlFile);

                            // Empty identifiers are turned into null before the confirm request is
                            // built, so absent values are sent as null rather than as empty
                            // strings.
                            var attachment = string.IsNullOrEmpty(newAttachmentRequestDTO.AttachmentId) ? null : newAttachmentRequestDTO.AttachmentId;
                            var collision = string.IsNullOrEmpty(newAttachmentRequestDTO.CollisionId) ? null : newAttachmentRequestDTO.CollisionId;
                            var lockId = string.IsNullOrEmpty(newAttachmentRequestDTO.LockId) ? null : newAttachmentRequestDTO.LockId;
                            var key = string.IsNullOrEmpty(newAttachmentRequestDTO.FileAccessDto.Key) ? null : newAttachmentRequestDTO.FileAccessDto.Key;

                            // The confirm endpoint is built from the organization and the project
                            // id reported in the attachment response.
                            var confirmUploadRequestURI = TalmeRaEndPoints.GetSuperConfirmEndPoint(locationOrgId, newAttachmentRequestDTO.ProjectId);
                            var confirmRequest = ConfirmRequestFactory.GetConfirmRequest(attachmentString, attachment, collision, lockId, key, attachment, collision, key);
                            // The initiated upload is completed by DoUpload, which sends the file
                            // together with the confirm request.
                            Requester.DoUpload(serviceLocation, confirmUploadRequestURI, newAttachmentRequestDTO, xmlFile, "Sample Request #2", null, confirmRequest);
                        }
                    }
                }
            }

            // The cursor is reset here on every path that reaches the end, including when nothing
            // was uploaded.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Prepares the TalmeRa target. A new project is created and posted; for an existing
        /// project the first material-list attachment gets an update request. Returns true only
        /// when one of the two responses is non-null, so an existing project without such an
        /// attachment makes the export stop.
        /// </summary>
        private bool GetTalmeRaProject(string serviceLocation, string projectName, int orgId, string address, bool createNew, out IProjectDTO projectResponse, out IFileRequestDTO existingProjectResponse)
        {
            projectResponse = null;
            existingProjectResponse = null;

            if (createNew)
            {
                var createdProject = Requester.CreateProject(projectName, address, orgId);
                projectResponse = Requester.PostProject(serviceLocation, createdProject, System.IO.TextWriter.Null);
            }
            else
            {
                // The existing project is found by exact name; if none matches, GetProjectID
                // returns its unknown-id value and the attachment lookup uses that.
                var pId = GetProjectID(serviceLocation, orgId, projectName);
                var projectAttachments = Requester.GetMaterialListAttachments(serviceLocation, orgId, pId);
                var projectAttachment = projectAttachments.FirstOrDefault();
                if (projectAttachment != null)
                {
                    var attachmentString = TalmeRaHelper.GetAttachmentString(BCCLocationAttachmentType.MaterialList);
                    existingProjectResponse = Requester.PostUpdateAttachment(serviceLocation, orgId, pId, attachmentString, projectAttachment.FileName, string.Empty, projectAttachment.CollisionId, projectAttachment.AttachmentId, "Sample Request #4", string.Empty, System.IO.TextWriter.Null);
                }
            }

            return projectResponse != null || existingProjectResponse != null;
        }

        /// <summary>
        /// Shows the upload window and returns whether a new project must be created, meaning the
        /// entered name is not in the window's project list. For example, projects ["Alpha",
        /// "Beta"] and the name "Gamma" give true. A cancelled dialog leaves projectName null,
        /// which the caller then rejects.
        /// </summary>
        private bool UploadBccXmlWindowHelper(List<string> locations, string defaultLocation, string name, List<string> projects, string serviceLocation, out string projectName, out string locationChoice)
        {
            UploadTalmeRaXmlWindow dialog = new UploadTalmeRaXmlWindow(locations, defaultLocation, name, projects, serviceLocation);
            dialog.Owner = FindActiveWindow();

            var dialogResult = dialog.ShowDialog();

            projectName = dialogResult == true ? dialog.projectNameTextBox.Text : null;
            // The location is read from the combo box whether or not the dialog was confirmed.
            locationChoice = dialog.LocationComboBox.SelectedItem.ToString();

            return !dialog.listOfProjects.Items.Contains(projectName);
        }

        private int GetProjectID(string serviceLocation, int locationID, string projectName)
        {
            // Projects are matched by exact, case-sensitive name, and the first match wins.
            IEnumerable<IProjectDTO> allProjects = Requester.ListAllProjects(locationID, serviceLocation, true, System.IO.TextWriter.Null);
            foreach (IProjectDTO project in allProjects)
            {
                if (project.Name == projectName)
                {
                    return project.ProjectId;
                }
            }
            return TalmeRaHelper.BCCDefaultID.UnknownId;
        }

        /// <summary>
        /// Gathers locations and project names for the upload window, shows it, and reports the
        /// chosen name, organization id, street address and whether to create a project. Returns
        /// true only with a non-empty name and a positive organization id.
        /// </summary>
        private bool GetProjectNamesFromTalmeRa(Structure structure, string serviceLocation, out string projectName, out int locationOrgId, out string address, out bool createNewProject)
        {
            var locations = Requester.ListLocations(serviceLocation, System.IO.TextWriter.Null);

            var locationId = GetDefaultOrFirstLocationId(locations, serviceLocation);

            string defaultLocation = null;
            var allProjects = new List<IProjectDTO>() as IEnumerable<IProjectDTO>;

            if (locationId != -1)
            {
                // The default location's name comes from a second ListLocations call, and First
                // throws if no location has that organization id.
                defaultLocation = Requester.ListLocations(serviceLocation, System.IO.TextWriter.Null).First(l => l.OrganizationId == locationId).Name;
                allProjects = Requester.ListAllProjects(locationId, serviceLocation, true, System.IO.TextWriter.Null);
            }

            // Entries without names are dropped from both lists, and the project names are sorted
            // for display.
            var projects = allProjects.Where(p => !string.IsNullOrEmpty(p.Name)).Select(p => p.Name).ToList();
            var locationNames = locations.Where(l => !string.IsNullOrEmpty(l.Name)).Select(l => l.Name).ToList();

            projects.Sort();

            createNewProject = this.UploadBccXmlWindowHelper(locationNames, defaultLocation, structure.ReferenceAndName, projects, serviceLocation, out projectName, out string locationChoice);

            // The street of the structure's job-site postal address becomes the address of a newly
            // created project.
            address = structure.JobSiteInfo.PostalAddress.Street;

            // The organization id is resolved from the chosen location name; First throws if no
            // location has that name.
            locationOrgId = locations.First(l => l.Name == locationChoice).OrganizationId;

            return !string.IsNullOrEmpty(projectName) && locationOrgId > 0;
        }

        /// <summary>
        /// Prefers the organization the service reports as current owner; if that is -1, uses the
        /// first listed location, and returns -1 when the list is empty. For example, current -1
        /// with locations [12, 40] gives 12, and current 7 gives 7.
        /// </summary>
        private int GetDefaultOrFirstLocationId(IEnumerable<ILocationDTO> locations, string serviceLocation)
        {
            var currentLoca = Requester.GetCurrentOwningOrganizationId(serviceLocation);
            var locId = locations.FirstOrDefault()?.OrganizationId == null ? -1 : locations.First().OrganizationId;
            return currentLoca == -1 ? locId : currentLoca;
        }

        /// <summary>
        /// Builds the requester on first access from the default settings and returns the same
        /// instance afterwards, for every StructureService.
        /// </summary>
        internal static TalmeRaRequester Requester
        {
            get
            {
                if (_requester == null)
                {
                    GetTalmeRaDefaults(out string aadInstace, out string tenant, out string clientId, out string resourceId, out Uri redirectUri);
                    // The constructor takes resourceId before clientId, which is why the arguments
                    // are not in the order the out parameters were filled.
                    _requester = new TalmeRaRequester(aadInstace, tenant, resourceId, clientId, redirectUri);
                }

                return _requester;
            }
        }

        /// <summary>
        /// Reads the connection settings from the TalmeRaStrings defaults, and only the redirect
        /// address is parsed, into a Uri.
        /// </summary>
        private static void GetTalmeRaDefaults(out string aadInstace, out string tenant, out string clientId, out string resourceId, out Uri redirectUri)
        {
            aadInstace = TalmeRaStrings.DefaultAadInstance;
            tenant = TalmeRaStrings.DefaultTenant;
            clientId = TalmeRaStrings.DefaultClientId;
            resourceId = TalmeRaStrings.DefaultResourceId;
            redirectUri = new Uri(TalmeRaStrings.DefaultUri);
        }

        #endregion Interface IStructureService
    }
}
