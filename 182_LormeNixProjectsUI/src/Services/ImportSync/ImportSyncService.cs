/*
 * Runs model import, truss import, TL import, model sync and model removal for a structure, mostly
 * behind a modal progress dialog whose BackgroundWorker does the actual work. The public entry
 * points validate their arguments, may fetch import arguments from IGetImportArgs, and may write a
 * manual audit record before calling the matching Perform method. Each Perform method builds the
 * progress dialog, hooks ProgressChanged where needed, and starts the worker with a bundled args
 * object before showing the dialog. The DoWork handlers call the model or truss importer, save
 * changes, publish Prism events so trees and pricing refresh, show error dialogs and put any
 * broken rules into e.Result. The audit pair is shared state that every entry point reads, and the
 * production sort provider's framing cache is cleared after model import, sync and successful
 * removal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Security.AccessControl;
using System.Security.Principal;
using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.Management.Diagnostics;
using LormeNix.Projects.UI.Events;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;
using LormeNix.Common.UI.Constants;
using LormeNix.Common.UI.Services;
using LormeNix.Infrastructure.UI.Services;

using ProjectMgmntModel = LormeNix.ProjectManagement.BusinessEntities;
using Resource = LormeNix.ProjectManagement.Resources.Resource;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Also a DialogService. Callers must set AuditManager and AuditStructureWrapper before calling
    /// an entry point if an audit should be recorded, because every audit step checks both for null
    /// and silently skips auditing otherwise.
    /// </summary>
    public sealed class ImportSyncService : DialogService, IImportSyncService
    {
        #region Class Variable Declarations

        private readonly IMessageBoxService _messageBoxService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IGetImportArgs _getImportArgs;
        private readonly IManualAudit _manualAudit;
        private readonly FilepathService _filepathService;
        private readonly IModelImporter _modelImporter;
        /// <summary>
        /// Used only by the truss background worker, which resets its stored option and imports
        /// manual trusses through it.
        /// </summary>
        private readonly TrussImporter _trussImporter;
        private readonly GroupCreatorUpdater _groupCreatorUpdater;
        private readonly IProductionSortProvider _productionSortProvider;
        private readonly PriceService _priceService;
        private readonly ICommonService _commonService;

        /// <summary>
        /// Set through the public properties below and read at call time by each import and removal
        /// entry point.
        /// </summary>
        private AuditManager _auditManager;
        private StructureWrapper _auditStructureWrapper;

        #endregion Class Variable Declarations

        #region Ctors

        /// <summary>
        /// Only the dialog service and model importer are assigned here; every other readonly field
        /// keeps its default of null.
        /// </summary>
        public ImportSyncService(ICommonDialogService commonDialogService, IModelImporter modelImporter)
        {
            _commonDialogService = commonDialogService;
            _modelImporter = modelImporter;
        }

        public ImportSyncService(IMessageBoxService messageBoxService, ICommonDialogService commonDialogService, IEventAggregator eventAggregator,
            FilepathService filepathService, IModelImporter modelImporter, TrussImporter trussImporter, GroupCreatorUpdater groupCreatorUpdater,
            PriceService priceService, ICommonService commonService, IGetImportArgs getImportArgs, IManualAudit manualAudit)
        {
            _messageBoxService = messageBoxService;
            _priceService = priceService;
            _commonDialogService = commonDialogService;
            _eventAggregator = eventAggregator;
            _filepathService = filepathService;
            _modelImporter = modelImporter;
            _trussImporter = trussImporter;
            _groupCreatorUpdater = groupCreatorUpdater;
            // The production sort provider is taken from ProductionService rather than injected,
            // and every use below checks it for null before clearing its framing model cache.
            _productionSortProvider = ProductionService.GetProductionSortProvider();
            _commonService = commonService;
            _getImportArgs = getImportArgs;
            _manualAudit = manualAudit;
        }

        #endregion Ctors

        #region Public Properties

        /// <summary>
        /// Works together with AuditStructureWrapper. After an audit record is inserted, the entry
        /// points clear this manager's history records.
        /// </summary>
        public AuditManager AuditManager
        {
            get { return _auditManager; }
            set { _auditManager = value; }
        }

        /// <summary>
        /// Entry points write one property of this wrapper (ImportModel, ImportComponents or
        /// RemoveModel) just before auditing and reset it to null right after, so that text is
        /// present only during that one audit call.
        /// </summary>
        public ProjectMgmntModel.ProductItemStructures.StructureWrapper AuditStructureWrapper
        {
            get { return _auditStructureWrapper; }
            set { _auditStructureWrapper = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Throws ArgumentNullException when structure, order transaction or facility is null, and
        /// ArgumentException when the structure has no model. The pricing engine is not checked
        /// here.
        /// </summary>
        public void ImportModel(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Facility facility, Guid shellId)
        {
            if (structure == null || orderTransaction == null || facility == null)
            {
                // Validation runs before any logging or dialog, so a rejected call shows nothing
                // to the user.
                throw new ArgumentNullException();
            }
            else
            {
                if (!structure.HasModel)
                {
                    throw new ArgumentException();
                }
            }

            Log.Debug($"ImportSyncService.ImportModel|Importing model|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            // The tuple's first item decides whether to go on. When it is false, the method
            // returns without auditing or importing.
            var importModelArgsResult = _getImportArgs.GetImportModelArgs(structure, orderTransaction, pricingEngine, facility, shellId);
            bool isOk = importModelArgsResult.Item1;
            ImportModelArgs importModelArgs = importModelArgsResult.Item2;

            if (isOk)
            {
                if (_auditManager != null && _auditStructureWrapper != null)
                {
                    // The audit text is the property name plus the model file name without its
                    // extension. For example, a FullModelName ending in House.ext yields the text
                    // House after the name.
                    _auditStructureWrapper.ImportModel = string.Format("{0}: {1}", Resource.Project_ImportModelPropertyName, Path.GetFileNameWithoutExtension(importModelArgs.FullModelName));

                    // A failed audit cancels the import. The wrapper property is reset before the
                    // result is checked, so a failure does not leave the audit text behind.
                    AuditResult result = _manualAudit.PerformManualAuditResult(_auditManager, true);

                    _auditStructureWrapper.ImportModel = null;

                    if (!result.IsSuccess)
                    {
                        return;
                    }
                    else
                    {
                        if (result.Record != null)
                        {
                            // The audit record is saved through the common service, and the
                            // manager's history records are then cleared.
                            _commonService.Insert(result.Record as BaseEntity);
                            _auditManager.ClearHistoryRecords();
                        }
                    }
                }

                // No completion handler is passed, so this path reports its outcome only through
                // the events and message boxes raised by the worker.
                PerformModelImport(importModelArgs, null);
            }
        }

        /// <summary>
        /// Builds a progress dialog titled with the structure reference, whose worker runs
        /// ModelImportBackgroundWorkerDoWork with args. When onImportCompleted is given, it is
        /// handed to the dialog service as the completion handler. args.Structure must not be null,
        /// because its Reference is read immediately.
        /// </summary>
        public void PerformModelImport(ImportModelArgs args, RunWorkerCompletedEventHandler onImportCompleted = null)
        {
            var initArgs = new ProgressDialogWindowViewModelInitArgs(
                string.Format(Resource.ImportModel_ProgressDialogWindowTitle, args.Structure.Reference),
                Resource.SyncingModel_ReadingModel,
                true,
                false,
                0,
                0,
                0);

            IProgressDialogWindowViewModel progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(initArgs,
                ModelImportBackgroundWorkerDoWork, null, onImportCompleted);

            // Any progress report from the importer only switches the status text from reading to
            // syncing. The reported value itself is ignored.
            progressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
            {
                progressDialogWindowViewModel.StatusText = Resource.SyncingModel_SyncingManagementWithModel;
            };

            // Start backgroundWorker
            progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(args);
            // The worker is started before the dialog is shown, so the import runs while the modal
            // dialog is open.
            progressDialogWindowViewModel.View.ShowDialog();
        }

        /// <summary>
        /// Collects truss files into a TrussFileProvider, either from the structure's existing
        /// truss items (update mode) or from IGetImportArgs. It then runs PerformTrussImport with
        /// cancel enabled. Broken rules from AddFiles are shown once at the end of the method.
        /// </summary>
        public void ManuallyImportTrusses(IItemContainer parent, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool isUpdateDesign)
        {
            if (parent == null || structure == null || orderTransaction == null)
            {
                throw new ArgumentNullException();
            }

            Log.Debug($"ImportSyncService.ManuallyImportTrusses|Manually importing trusses|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            IEnumerable<BrokenRule> brokenRules = null;
            // The model folder must exist before truss files are looked up in it. If it cannot be
            // created, the exception carried by the broken rule goes to the exception helper and
            // nothing else runs.
            string directoryPath = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, ProjectMgmntModel.ProductItemStructures.Structure>().GetModelPath(structure);
            BrokenRule createDirectoryRule;
            if (!_filepathService.TryCreateDirectory(directoryPath, out createDirectoryRule))
            {
                ExceptionHelper.Instance.ProcessException(createDirectoryRule.Exception);
                return;
            }

            // A single provider collects the files for either path; the worker later reads its
            // FileCount and files.
            TrussFileProvider trussFileProvider = new TrussFileProvider();

            // In update mode the file list is derived, not chosen. Each roof or floor truss
            // component item maps to the model folder plus the item name plus the truss extension
            // resource; for example, an item named T1 gives a path in the model folder starting
            // with T1.
            if (isUpdateDesign)
            {
                var itemInStructure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, ProjectMgmntModel.ProductItemStructures.Structure>().GetItems(structure);
                List<string> itemFileList = new List<string>();
                foreach (var item in itemInStructure)
                {
                    if (item is ProjectMgmntModel.ProductItemStructures.ComponentItem c)
                    {
                        if (c.Component.IsRoofTruss || c.Component.IsFloorTruss)
                        {
                            itemFileList.Add(System.IO.Path.Combine(directoryPath, $"{item.Name}{Resource.ImportTruss_TrussFileExtension}"));
                        }
                    }
                }

                // Any broken rule returned by AddFiles stops the import and is reported by the
                // check at the end of this method.
                brokenRules = trussFileProvider.AddFiles(itemFileList);

                if (!brokenRules.Any())
                {
                    // Update mode starts the import without writing an audit record.
                    PerformTrussImport(parent, structure, orderTransaction, pricingEngine, shellId, true, trussFileProvider, null, isUpdateDesign);
                }
            }
            else
            {
                // Outside update mode, the file list comes from IGetImportArgs for this folder,
                // and its first item decides whether to go on.
                var importTrussArgsResult = _getImportArgs.GetImportTrussArgs(directoryPath);
                bool isOk = importTrussArgsResult.Item1;
                IEnumerable<string> filesToImport = importTrussArgsResult.Item2;

                // When the first item is false, brokenRules stays null and the method ends without
                // a message.
                if (isOk)
                {
                    brokenRules = trussFileProvider.AddFiles(filesToImport);
                    if (!brokenRules.Any())
                    {
                        if (_auditManager != null && _auditStructureWrapper != null)
                        {
                            // The audit text uses the provider's string form of the chosen files.
                            _auditStructureWrapper.ImportComponents = string.Format("{0}: {1}", Resource.Project_ImportComponentsPropertyName, trussFileProvider.ToString());

                            AuditResult result = _manualAudit.PerformManualAuditResult(_auditManager, true);

                            _auditStructureWrapper.ImportComponents = null;

                            if (!result.IsSuccess)
                            {
                                // brokenRules is empty on this path, so returning here skips no
                                // message.
                                return;
                            }
                            else
                            {
                                if (result.Record != null)
                                {
                                    _commonService.Insert(result.Record as BaseEntity);
                                    _auditManager.ClearHistoryRecords();
                                }
                            }
                        }

                        PerformTrussImport(parent, structure, orderTransaction, pricingEngine, shellId, true, trussFileProvider, null, isUpdateDesign);
                    }
                }
            }

            // Only rules from AddFiles reach this check. Errors raised during the import itself
            // are shown by the background worker instead.
            if (brokenRules != null && brokenRules.Any())
            {
                _messageBoxService.ShowErrorMessage(Resource.ImportTruss_ErrorHeading, BuildImportErrorMessages(brokenRules));
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when parent, structure, order transaction or file provider
        /// is null. Title and status texts depend on isUpdateDesign. The worker receives everything
        /// bundled in ImportTrussArgs, including the dialog view model.
        /// </summary>
        public void PerformTrussImport(IItemContainer parent, Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool isCancelEnabled, TrussFileProvider trussFileProvider, RunWorkerCompletedEventHandler onImportCompleted, bool isUpdateDesign = false)
        {
            if (parent == null || structure == null || orderTransaction == null || trussFileProvider == null)
            {
                throw new ArgumentNullException();
            }

            Log.Debug($"ImportSyncService.PerformTrussImport|Performing truss import|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            int fileCount = trussFileProvider.FileCount;
            string windowTitle = isUpdateDesign ? Resource.UpdateTruss_ProgressDialogWindowTitle : Resource.ImportTruss_ProgressDialogWindowTitle;
            string statusText = isUpdateDesign ? Resource.UpdateTruss_ProgressDialogStatusText : Resource.ImportTruss_ProgressDialogStatusText;

            // The status format is filled with 1 and the file count at start (for example 1 and 3
            // for three files), and fileCount is also passed again into the init args.
            var initArgs = new ProgressDialogWindowViewModelInitArgs(
                windowTitle,
                string.Format(statusText, 1, fileCount),
                false,
                isCancelEnabled,
                0,
                fileCount,
                0);

            IProgressDialogWindowViewModel progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(initArgs,
                TrussImportBackgroundWorkerDoWork, null, onImportCompleted);

            // Each progress report advances the counter in the status text through
            // ChangeProgressText.
            progressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
            {
                ChangeProgressText(progressDialogWindowViewModel, statusText);
            };

            // The view model goes into the args because the worker reads its CancellationPending
            // flag and changes its status, cancel button and indeterminate state while finishing.
            ImportTrussArgs importTrussArgs = new ImportTrussArgs(
                trussFileProvider,
                parent,
                structure,
                orderTransaction,
                pricingEngine,
                progressDialogWindowViewModel,
                shellId,
                isUpdateDesign);

            progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(importTrussArgs);
            progressDialogWindowViewModel.View.ShowDialog();
        }

        /// <summary>
        /// Gets the MMDL and TL file locations from IGetImportArgs and audits with the TL path
        /// before starting. Argument null checks happen only later, in PerformTLImport.
        /// </summary>
        public void ImportTL(Structure structure, OrderTransaction orderTransaction, ProjectMgmntModel.InquiriesQuotesOrders.Project project, IPricingEngine pricingEngine, Guid shellId)
        {
            // The tuple carries the go-ahead flag, the MMDL location and the TL location, in that
            // order.
            var importTLArgsResult = _getImportArgs.GetImportTLArgs(structure);
            bool isOk = importTLArgsResult.Item1;
            string mmdlFileLocation = importTLArgsResult.Item2;
            string tlFileLocation = importTLArgsResult.Item3;

            if (isOk)
            {
                if (_auditManager != null && _auditStructureWrapper != null)
                {
                    _auditStructureWrapper.ImportComponents = string.Format("{0}: {1}", Resource.Project_ImportComponentsPropertyName, tlFileLocation);

                    AuditResult result = _manualAudit.PerformManualAuditResult(_auditManager, true);

                    _auditStructureWrapper.ImportComponents = null;

                    if (!result.IsSuccess)
                    {
                        return;
                    }
                    else
                    {
                        if (result.Record != null)
                        {
                            _commonService.Insert(result.Record as BaseEntity);
                            _auditManager.ClearHistoryRecords();
                        }
                    }
                }

                PerformTLImport(structure, orderTransaction, project, pricingEngine, mmdlFileLocation, tlFileLocation, shellId, null);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when structure, order transaction, project or pricing
        /// engine is null; a pricing engine is required on this path. No ProgressChanged handler is
        /// attached, so the reading status stays for the whole run.
        /// </summary>
        public void PerformTLImport(Structure structure, OrderTransaction orderTransaction, ProjectMgmntModel.InquiriesQuotesOrders.Project project, IPricingEngine pricingEngine, string mmdlFileLocation, string tlFileLocation, Guid shellId, RunWorkerCompletedEventHandler onImportCompleted)
        {
            if (structure == null || orderTransaction == null || project == null || pricingEngine == null)
            {
                throw new ArgumentNullException();
            }

            Log.Debug($"ImportSyncService.PerformTLImport|Performing TL import|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            // Path.GetFileName returns null for a null location, which string.Format renders as
            // empty text in the title.
            string tLName = Path.GetFileName(tlFileLocation);
            string windowTitle = string.Format(Resource.ImportTL_ProgressDialogWindowTitle, tLName, structure.Reference);
            string statusText = Resource.ReadingTL;

            var initArgs = new ProgressDialogWindowViewModelInitArgs(
                windowTitle,
                statusText,
                true,
                false,
                0,
                0,
                0);

            IProgressDialogWindowViewModel progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(initArgs,
                TLImportBackgroundWorkerDoWork, null, onImportCompleted);

            // The worker receives only e.Argument, so every value it needs travels in this bundle.
            ImportTLArgs importTLArgs = new ImportTLArgs(structure, orderTransaction, project, pricingEngine, mmdlFileLocation, tlFileLocation, shellId);

            progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(importTLArgs);
            progressDialogWindowViewModel.View.ShowDialog();
        }

        /// <summary>
        /// Uses the same validation as ImportModel, except that a facility is not required. The
        /// worker calls the importer's Sync with the pattern XML already stored on the structure,
        /// so this path needs no import-args dialog and no audit.
        /// </summary>
        public void SyncModelToStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, RunWorkerCompletedEventHandler onSyncCompleted = null)
        {
            if (structure == null || orderTransaction == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                if (!structure.HasModel)
                {
                    throw new ArgumentException();
                }
            }

            Log.Debug($"ImportSyncService.SyncModelToStructure|Syncing model to structure|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            // Launch progress dialog
            ProgressDialogWindowViewModelInitArgs initArgs = new ProgressDialogWindowViewModelInitArgs(
                string.Format(Resource.SyncingModel_ProgressDialogWindowTitle, structure.Reference),
                Resource.SyncingModel_ReadingModel,
                true,
                false,
                0,
                0,
                0);

            SyncModelArgs syncModelArgs = new SyncModelArgs(orderTransaction, structure, pricingEngine, shellId);
            // The args are built before the dialog so they can be passed to RunWorkerAsync once
            // the dialog exists.
            IProgressDialogWindowViewModel progressDialogWindowViewModel = _commonDialogService.CreateProgressDialog(initArgs, SyncStructureBackgroundWorkerDoWork, null, onSyncCompleted);

            progressDialogWindowViewModel.BackgroundWorker.ProgressChanged += (x, y) =>
            {
                progressDialogWindowViewModel.StatusText = Resource.SyncingModel_SyncingManagementWithModel;
            };

            // Start backgroundWorker
            progressDialogWindowViewModel.BackgroundWorker.RunWorkerAsync(syncModelArgs);
            ((System.Windows.Window)progressDialogWindowViewModel.View).Activate();
            ((System.Windows.Window)progressDialogWindowViewModel.View).Focus();
            ((System.Windows.Window)progressDialogWindowViewModel.View).Topmost = true;
            ((System.Windows.Window)progressDialogWindowViewModel.View).Topmost = false;
            // Before this call, the window is activated, focused, and set Topmost then cleared.
            // This raises it above other windows once without keeping it on top. ShowDialog then
            // blocks until the window closes.
            progressDialogWindowViewModel.View.ShowDialog();
        }

        /// <summary>
        /// To remove the model from structure
        /// </summary>
        /// <param name="structure">ProjectMgmntModel.ProductItemStructures.Structure instance</param>
        /// <param name="orderTransaction">ProjectMgmntModel.InquiriesQuotesOrders.OrderTransaction instance</param>
        /// <param name="pricingEngine">IPricingEngine instance</param>
        /// <param name="shellId">shellId</param>
        /// <param name="performManualAudit">True to do audit. False otherwise.</param>
        /// <param name="removeManualComponentItems">True to delete manual component. False otherwise.</param>
        /// <param name="clearStructure">True so that user's response to delete design files won't be prompted.</param>
        /// <returns>True if it was to remove the model successfully. False otherwise.</returns>
        public bool RemoveModelFromStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, bool performManualAudit = false, bool removeManualComponentItems = false, bool? clearStructure = null)
        {
            // A null structure or order throws. A structure with no model, or a linked one, counts
            // as already removed and returns true without touching any files or events.
            if (structure == null || orderTransaction == null)
            {
                throw new ArgumentNullException();
            }

            if (!structure.HasModel || structure.IsLinked)
            {
                return true;
            }

            Log.Debug($"ImportSyncService.RemoveModelFromStructure|Removing model from structure|Structure={structure?.Reference},OrderTransaction={orderTransaction?.Reference}");

            bool isSuccess = false;
            bool isValid = true;
            // The checkbox starts checked unless clearStructure is false, and its final state is
            // inverted into the importer's last argument. For example, clearStructure true gives
            // IsChecked true, passes false, and skips the prompt because clearStructure has a
            // value.
            CheckItem clearStructureElement = new CheckItem(Resource.RemoveModel_RemoveDesignFilesOnly)
            {
                IsChecked = clearStructure.GetValueOrDefault(true)
            };

            // The checks below stop at the first failure, in this order: the folder exists, the
            // current Windows user may delete in it, there is no lock file for the model
            // extension, there is no lock file for the tract groups extension, and finally the
            // confirmation prompt.
            DirectoryPath directoryPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value);
            string sourceDirectoryName = directoryPath.FullPath;

            // Check if the directory exists
            if (!LormeNix.Management.Diagnostics.FileSystemLogger.Directory.Exists(sourceDirectoryName))
            {
                // A missing folder is reported with the file path rule's own message.
                _messageBoxService.ShowErrorMessage(new FilePathBrokenRule(sourceDirectoryName).ErrorMessage, null);
                isValid = false;
            }
            // Check if the user has write permission on the file
            else if (!FileHelper.HasFileSystemAccessPermission(LormeNix.Management.Diagnostics.FileSystemLogger.Directory.GetAccessControl(sourceDirectoryName), FileSystemRights.Delete, null))
            {
                // The message names the current Windows account and the folder that could not be
                // deleted from.
                string accessPermissionMessage = string.Format(Resource.ModelRemove_CannotDeleteModelFile, WindowsIdentity.GetCurrent().Name, sourceDirectoryName);

                _messageBoxService.ShowErrorMessage(accessPermissionMessage, null);
                isValid = false;
            }
            // Check if there are any file lock
            else if (LormeNix.Management.Diagnostics.FileSystemLogger.Directory.GetFiles(sourceDirectoryName, "*" + Resource.ImportModel_ModelFileExtension + Resource.ImportModel_ModelFileLock, SearchOption.TopDirectoryOnly).Any())
            {
                // Lock files are matched by the model extension followed by the lock suffix,
                // searched in the top folder only.
                _messageBoxService.ShowErrorMessage(Resource.ModelRemove_FileInUse, null);
                isValid = false;
            }
            // Check if there are any file lock
            else if (LormeNix.Management.Diagnostics.FileSystemLogger.Directory.GetFiles(sourceDirectoryName, "*" + Resource.ImportTractGroups_TractGroupsFileExtension + Resource.ImportModel_ModelFileLock, SearchOption.TopDirectoryOnly).Any())
            {
                _messageBoxService.ShowErrorMessage(Resource.ModelRemove_FileInUse, null);
                isValid = false;
            }
            else if (structure.ModelSavedDateTime != default(DateTime) && !clearStructure.HasValue)
            {
                // The prompt appears only when the model has a saved time and the caller left
                // clearStructure null. Any answer other than Yes cancels the removal, and the user
                // may change the checkbox here, which changes the last argument passed to the
                // importer.
                var result = _messageBoxService.ShowQuestionMessage(Resource.ModelRemove_Confirmation, owner: null, checkItem: clearStructureElement);
                if (result != MessageBoxEx.ResultValue.Yes)
                {
                    isValid = false;
                }
            }

            // If valid
            if (isValid)
            {
                // Unlike the import paths, removal audits only when performManualAudit is also
                // true.
                if (performManualAudit && _auditManager != null && _auditStructureWrapper != null)
                {
                    _auditStructureWrapper.RemoveModel = string.Format("{0}: {1}", Resource.Project_RemoveModelPropertyName, Path.GetFileNameWithoutExtension(directoryPath.FilePath));

                    AuditResult result = _manualAudit.PerformManualAuditResult(_auditManager, true);

                    _auditStructureWrapper.RemoveModel = null;

                    if (!result.IsSuccess)
                    {
                        // Returns false before any file has been touched.
                        return isSuccess;
                    }
                    else
                    {
                        if (result.Record != null)
                        {
                            _commonService.Insert(result.Record as BaseEntity);
                            _auditManager.ClearHistoryRecords();
                        }
                    }
                }

                // Remove model
                List<string> removedFileList = new List<string>();
                // Files are moved into a fresh GUID-named temp folder rather than deleted
                // outright, so they can be copied back if a later step fails.
                string tempDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                bool success = true;
                LormeNix.Management.Diagnostics.FileSystemLogger.Directory.CreateDirectory(tempDirectory);

                // Files to keep come from the structure manager, called with the inverse of
                // removeManualComponentItems. The comparison below is case-insensitive through
                // ToLower.
                IList<string> filesToPreserved = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, ProjectMgmntModel.ProductItemStructures.Structure>().GetFilesToPreserve(structure, !removeManualComponentItems);

                foreach (var file in LormeNix.Management.Diagnostics.FileSystemLogger.Directory.GetFiles(sourceDirectoryName))
                {
                    if (!filesToPreserved.Any(t => t.ToLower() == file.ToLower()))
                    {
                        try
                        {
                            // Each file is copied to temp and then deleted, and it is recorded
                            // only after both steps succeed.
                            var sourceFilePath = Path.Combine(tempDirectory, Path.GetFileName(file));
                            LormeNix.Management.Diagnostics.FileSystemLogger.File.Copy(file, sourceFilePath);
                            LormeNix.Management.Diagnostics.FileSystemLogger.File.Delete(file);
                            removedFileList.Add(sourceFilePath);
                        }
                        catch (Exception exception)
                        {
                            // On the first failure, every file already moved is copied back and
                            // the loop stops. The failing file is not in the list.
                            RestoreRemovedFiles(removedFileList, sourceDirectoryName);
                            success = false;
                            _messageBoxService.ShowErrorMessage(Resource.ModelRemove_Error + exception.Message, null);
                            break;
                        }
                    }
                }

                if (success)
                {
                    // The importer removes the model from the entities only after every file has
                    // moved. If it reports errors, the files are copied back and its errors are
                    // listed.
                    ResultInfo result = _modelImporter.Remove(structure, orderTransaction, pricingEngine, removeManualComponentItems, !clearStructureElement.IsChecked);

                    if (result.HasError)
                    {
                        RestoreRemovedFiles(removedFileList, sourceDirectoryName);
                        _messageBoxService.ShowErrorMessage(Resource.ModelRemove_ErrorHeading, BuildImportErrorMessages(result.Errors));
                    }
                    else
                    {
                        isSuccess = true;
                        // On success, pricing and model-removed events are published for the
                        // structure and its model id.
                        _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, structure.Id, shellId));
                        _eventAggregator.GetEvent<StructureRemovedModelEvent>().Publish(new StructureRemovedModelEventArgs(structure.Id, structure.ModelId.Value));
                    }
                }

                // Delete temp folder
                FileHelper.DeleteDirectory(tempDirectory, false);
            }

            // The framing cache is cleared only after a successful removal. The early true return
            // at the top skips this.
            if (isSuccess && _productionSortProvider is not null)
            {
                _productionSortProvider.ClearFramingModelCache();
            }

            return isSuccess;
        }

        /// <summary>
        /// Removes model data from the entities through the importer, keeping manual component
        /// items and passing true as the final flag. It does no folder checks, file moves, audit or
        /// cache clearing. Errors are shown in a message box, and success publishes the same two
        /// events as a full removal.
        /// </summary>
        public void RemoveModelInfoFromCommonPathStructure(Structure structure, OrderTransaction orderTransaction, IPricingEngine pricingEngine, Guid shellId, string originalDirectory)
        {
            List<string> removedFileList = new List<string>();
            ResultInfo result = _modelImporter.Remove(structure, orderTransaction, pricingEngine, false, true);

            if (result.HasError)
            {
                RestoreRemovedFiles(removedFileList, originalDirectory);
                _messageBoxService.ShowErrorMessage(Resource.ModelRemove_ErrorHeading, BuildImportErrorMessages(result.Errors));
            }
            else
            {
                _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, structure.Id, shellId));
                _eventAggregator.GetEvent<StructureRemovedModelEvent>().Publish(new StructureRemovedModelEventArgs(structure.Id, structure.ModelId.Value));
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Runs as the worker's DoWork. It creates the folder for the structure's model id, then
        /// imports using the args' pattern XML and copy and move options.
        /// </summary>
        private void ModelImportBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            ImportModelArgs args = (ImportModelArgs)e.Argument;

            Log.Debug($"ImportSyncService.ModelImportBackgroundWorkerDoWork|start|FullModelName={args?.FullModelName}");

            // First, create the directory
            BrokenRule createDirectoryRule;
            // If the folder cannot be created, that single broken rule becomes the result and no
            // message is shown here.
            if (_filepathService.CreateModelDirectory(args.Structure.ModelId.Value, out createDirectoryRule))
            {
                // The worker is passed through so the importer can report progress, which the
                // ProgressChanged hook turns into the syncing status.
                ResultInfo result = _modelImporter.Import(args.FullModelName, args.Structure, args.OrderTransaction, args.PricingEngine, args.ImportPatternXML, (BackgroundWorker)sender, args.CopyModelFilesOnly, args.MoveModel);

                if (!result.HasError)
                {
                    // On success, the pattern used is stored on the structure and its
                    // changed-since-sync flag is cleared, so a later sync reads this same XML from
                    // the structure.
                    args.Structure.ModelImportPatternBasedOnName = args.ImportPattern.Name;
                    args.Structure.ModelImportPatternXML = args.ImportPatternXML;
                    args.Structure.HasImportPatternChangedSinceLastSync = false;

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.ModelImportOrSync,
                        typeof(Structure), typeof(OrderTransaction), args.Structure, args.Structure.TransactionsId, args.ShellId, args.Structure.TransactionsDbId, false));

                    _eventAggregator.GetEvent<StructureImportedModelEvent>().Publish(new StructureImportedModelEventArgs(args.OrderTransaction, args.Structure.Id, args.Structure.ModelSavedDateTime, args.ImportPattern.Name, args.ImportPatternXML));
                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, args.Structure.Id, args.ShellId));

                    // An empty sequence, not null, marks success for the completion handler.
                    e.Result = Enumerable.Empty<BrokenRule>();
                }
                else
                {
                    Log.Debug("ImportSyncService.ModelImportBackgroundWorkerDoWork|start show error message box|");

                    // If any model sync rule exists, only the first one is shown, by itself.
                    // Otherwise all errors are listed under the syncing heading.
                    if (result.Errors.OfType<ModelSyncBrokenRule>().Any())
                    {
                        _messageBoxService.ShowErrorMessage(result.Errors.OfType<ModelSyncBrokenRule>().Select(error => error.ErrorMessage).First());
                    }
                    else
                    {
                        _messageBoxService.ShowErrorMessage(Resource.SyncingModel_ErrorHeading, BuildImportErrorMessages(result.Errors));
                    }

                    Log.Debug("ImportSyncService.ModelImportBackgroundWorkerDoWork|finish show error message box|");

                    e.Result = result.Errors;
                }
            }
            else
            {
                e.Result = new BrokenRule[] { createDirectoryRule };
            }

            // The cache is cleared whatever the outcome, including when folder creation failed.
            if (_productionSortProvider is not null)
            {
                _productionSortProvider.ClearFramingModelCache();
            }

            Log.Debug($"ImportSyncService.ModelImportBackgroundWorkerDoWork|finish|");
        }

        /// <summary>
        /// Syncs the structure with its model using the structure's stored pattern XML, then forces
        /// a full garbage collection.
        /// </summary>
        private void SyncStructureBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            SyncModelArgs args = (SyncModelArgs)e.Argument;

            Log.Debug($"ImportSyncService.SyncStructureBackgroundWorkerDoWork|start|Structure={args.Structure?.Reference},OrderTransaction={args.OrderTransaction?.Reference}");

            // Progress reported by Sync switches the dialog to the syncing status through the hook
            // set in SyncModelToStructure.
            ResultInfo result = _modelImporter.Sync(args.Structure, args.OrderTransaction, args.PricingEngine, args.Structure.ModelImportPatternXML, (BackgroundWorker)sender);

            // Events, messages and e.Result are handled only when an event aggregator exists.
            // Otherwise only the cache clearing and the collection below run.
            if (_eventAggregator != null)
            {
                if (!result.HasError)
                {
                    ProjectTreeEntityInfoChangedEventArgs eventArgs = new(ProjectTreeEntityInfoChangedEventArgs.ChangeType.ModelImportOrSync,
                        typeof(Structure), typeof(OrderTransaction), args.Structure, args.Structure.TransactionsId, args.ShellId, args.Structure.TransactionsDbId, false);

                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(eventArgs);

                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, args.Structure.Id, args.ShellId));
                    _eventAggregator.GetEvent<StructureSyncedWithModelEvent>().Publish(new StructureSyncedWithModelEventArgs(args.Structure.Id, args.Structure.ManualComponentSettingsXML));

                    // Besides the tree, pricing and synced events, this path alone publishes a
                    // pricing-saved event.
                    _eventAggregator.GetEvent<PricingSavedOnImportSyncEvent>().Publish(new PricingSavedOnImportSyncEventArgs());
                    e.Result = Enumerable.Empty<BrokenRule>();
                }
                else
                {
                    // The first file path or model sync rule is shown alone. When there is
                    // neither, all errors are listed together.
                    var errorRule = result.Errors.Where(rule => rule is FilePathBrokenRule || rule is ModelSyncBrokenRule).FirstOrDefault();

                    Log.Debug("ImportSyncService.SyncStructureBackgroundWorkerDoWork|start show error message box|");

                    if (errorRule is not null)
                    {
                        _messageBoxService.ShowErrorMessage(errorRule.ErrorMessage);
                    }
                    else
                    {
                        _messageBoxService.ShowErrorMessage(Resource.SyncingModel_ErrorHeading, BuildImportErrorMessages(result.Errors));
                    }

                    Log.Debug("ImportSyncService.SyncStructureBackgroundWorkerDoWork|finish show error message box|");

                    e.Result = result.Errors;
                }
            }

            if (_productionSortProvider is not null)
            {
                _productionSortProvider.ClearFramingModelCache();
            }

            // Try to free up memory after large model syncs.
            // https://learn.microsoft.com/en-us/dotnet/api/system.runtime.gcsettings.islargeobjectheapcompactionmodesenabled#remarks
            Log.Trace($"ImportSyncService.SyncStructureBackgroundWorkerDoWork|start garbage collection|");
            // CompactOnce makes the next blocking full collection also compact the large object
            // heap, after which the setting resets. GC.Collect(2) is that full collection.
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            GC.Collect(2);
            Log.Trace($"ImportSyncService.SyncStructureBackgroundWorkerDoWork|finish garbage collection|");

            Log.Debug($"ImportSyncService.SyncStructureBackgroundWorkerDoWork|finish|");
        }

        /// <summary>
        /// Imports truss files into args.Parent. A clone of the parent is taken first so that a
        /// cancelled run can be rolled back in memory.
        /// </summary>
        private void TrussImportBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Log.Debug($"ImportSyncService.TrussImportBackgroundWorkerDoWork|start|");
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            ImportTrussArgs args = (ImportTrussArgs)e.Argument;
            BaseEntity cloneParent = (BaseEntity)args.Parent.Clone();
            // The importer's stored option is reset before every run.
            _trussImporter.ResetImportAllFailedOrUndesignedItemsOption();
            // Broken rules are collected into the passed list rather than returned, and are
            // handled after saving.
            List<ProjectMgmntModel.ProductItemStructures.ComponentItem> trusses = _trussImporter.ImportManualTrusses(args.TrussFileProvider, args.Parent, args.Structure, args.Order, args.PricingEngine, args.IsUpdateDesign, (BackgroundWorker)sender, brokenRules);

            // On cancel, the clone is deep-copied back over the parent using the entity cache for
            // its type. Nothing is saved, no events fire, and the result is empty even if rules
            // were collected.
            if (args.ProgressDialogWindowViewModel.BackgroundWorker.CancellationPending)
            {
                ManagerBCHelper.DeepCopy(cloneParent, (BaseEntity)args.Parent, EntityCacheFactory.Instance.GetCache(cloneParent.GetType()));
                e.Result = Enumerable.Empty<BrokenRule>();
            }
            else
            {
                // From here on, cancelling is disabled and the bar goes indeterminate while
                // saving.
                args.ProgressDialogWindowViewModel.StatusText = args.IsUpdateDesign ? Resource.UpdateTruss_ProgressDialogWindowFinalize : Resource.ImportTruss_ProgressDialogWindowFinalize;
                args.ProgressDialogWindowViewModel.IsCancelEnabled = false;
                args.ProgressDialogWindowViewModel.IsIndeterminate = true;

                // Saving and events happen only when at least one truss was created.
                if (trusses.Count > 0)
                {
                    var structureCache = args.Order.Structures;

                    foreach (LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure entity in structureCache)
                    {
                        // Every structure on the order is saved. A failure is shown but does not
                        // stop the loop or the order save that follows.
                        var updateResult = _commonService.Update(entity);

                        if (updateResult.HasError)
                        {
                            ShowInnerExceptionMessage(updateResult);
                        }
                    }

                    // The new trusses are priced before the order itself is saved.
                    _priceService.CalculatePrice(args.PricingEngine, trusses.Cast<ProjectMgmntModel.ProductItemStructures.Item>().ToList(), args.Order, Enumerable.Empty<LormeNix.Common.BusinessEntities.Formulas.IDynamicPropertyCalculator>(), false, true);

                    var results = _commonService.Update(args.Order);

                    if (results.HasError)
                    {
                        ShowInnerExceptionMessage(results);
                    }
                    else
                    {
                        // When the parent is a structure it is saved too. On success, delivery
                        // groups are filled if the project's facility has AutoPopulateSdg set.
                        if (args.Parent is ProjectMgmntModel.ProductItemStructures.Structure)
                        {
                            results = _commonService.Update(args.Parent as BaseEntity);

                            if (results.HasError)
                            {
                                ShowInnerExceptionMessage(results);
                            }
                            else
                            {
                                // The project is loaded by the order's ProjectId only to read its
                                // facility setting.
                                if (ManagerBCMapper.Instance.GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.ProjectManagerBC, ProjectMgmntModel.InquiriesQuotesOrders.Project>().Get(args.Order.ProjectId).Facility.AutoPopulateSdg)
                                {
                                    _groupCreatorUpdater.AutoPopulateDeliveryGroup(args.Parent as ProjectMgmntModel.ProductItemStructures.Structure, trusses.Cast<ProjectMgmntModel.ProductItemStructures.Item>().ToList(), false);
                                }
                            }
                        }

                        // These events are published whenever the order saved, even if saving a
                        // structure parent failed.
                        _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                            typeof(ProjectMgmntModel.ProductItemStructures.Item), args.Parent.GetType(), trusses.OfType<BaseEntity>().ToList<BaseEntity>(), args.Parent.Id, args.ShellId, (long)args.Parent.DatabaseId));

                        _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, args.Parent.Id, args.ShellId));

                        _eventAggregator.GetEvent<ItemsImportedEvent>().Publish(new ItemsImportedEventArgs(args.Order, args.ShellId, args.Parent.Id));
                    }
                }

                // Rules gathered by the importer are reported after saving, so trusses already
                // created stay saved.
                if (brokenRules.Any())
                {
                    Log.Debug($"ImportSyncService.TrussImportBackgroundWorkerDoWork|start show error message box|");
                    _messageBoxService.ShowErrorMessage(Resource.ImportTruss_ErrorHeading, BuildImportErrorMessages(brokenRules));
                    Log.Debug($"ImportSyncService.TrussImportBackgroundWorkerDoWork|finish show error message box|");

                    e.Result = brokenRules;
                }
                else
                {
                    e.Result = Enumerable.Empty<BrokenRule>();
                }
            }

            Log.Debug($"ImportSyncService.TrussImportBackgroundWorkerDoWork|finish|");
        }

        /// <summary>
        /// Imports trusses from the TL and MMDL files through the model importer. Events fire only
        /// when no rules were raised and at least one truss came back. e.Result is set only on the
        /// error path.
        /// </summary>
        private void TLImportBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            Log.Debug($"ImportSyncService.TLImportBackgroundWorkerDoWork|start|");

            ImportTLArgs args = (ImportTLArgs)e.Argument;
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            IEnumerable<ProjectMgmntModel.ProductItemStructures.ComponentItem> trussList = _modelImporter.ImportTL(args.Structure, args.OrderTransaction, args.Project, args.PricingEngine, args.MMDLFileLocation, args.TLFileLocation, brokenRules);

            if (!brokenRules.Any())
            {
                if (trussList.Count() > 0)
                {
                    _eventAggregator.GetEvent<ProjectTreeEntityInfoChangedEvent>().Publish(new ProjectTreeEntityInfoChangedEventArgs(ProjectTreeEntityInfoChangedEventArgs.ChangeType.EntityAdded,
                       typeof(ProjectMgmntModel.ProductItemStructures.Structure), typeof(OrderTransaction), args.Structure, args.Structure.TransactionsId, args.ShellId, args.Structure.TransactionsDbId, false));

                    _eventAggregator.GetEvent<PricingChangedEvent>().Publish(new PricingChangedEventArgs(this, args.Structure.Id, args.ShellId));
                    _eventAggregator.GetEvent<ItemsImportedEvent>().Publish(new ItemsImportedEventArgs(args.OrderTransaction, args.ShellId, args.Structure.Id));
                }
            }
            else
            {
                _messageBoxService.ShowErrorMessage(Resource.ImportTL_ErrorHeading, BuildImportErrorMessages(brokenRules));
                e.Result = brokenRules;
            }

            Log.Debug($"ImportSyncService.TLImportBackgroundWorkerDoWork|finish|");
        }

        /// <summary>
        /// Copies each temp file back into originalDirectory under its own name. The temp copies
        /// stay in place.
        /// </summary>
        private void RestoreRemovedFiles(List<string> removedFileList, string originalDirectory)
        {
            removedFileList.ForEach(f => LormeNix.Management.Diagnostics.FileSystemLogger.File.Copy(f, Path.Combine(originalDirectory, Path.GetFileName(f))));
        }

        /// <summary>
        /// Shows the next file number. For example, with CurrentProgress 2 and MaxProgress 5 the
        /// format gets 3 and 5. Once CurrentProgress reaches MaxProgress the text is left
        /// unchanged, so it never shows a number above the total.
        /// </summary>
        private void ChangeProgressText(IProgressDialogWindowViewModel progressDialogWindowViewModel, string statusText)
        {
            if (progressDialogWindowViewModel.CurrentProgress < progressDialogWindowViewModel.MaxProgress)
            {
                progressDialogWindowViewModel.StatusText = string.Format(statusText, progressDialogWindowViewModel.CurrentProgress + 1, progressDialogWindowViewModel.MaxProgress);
            }
        }

        // Loop through for each error string.
        private IEnumerable<string> BuildImportErrorMessages(IEnumerable<BrokenRule> errors)
        {
            // The separator is a verbatim string, so messages are split on the four literal
            // characters backslash, r, backslash, n, not on a real line break.
            string[] splitterString = new string[] { @"\r\n" };
            List<string> errorMessageList = new List<string>();
            string replacedString = string.Empty;

            foreach (BrokenRule error in errors)
            {
                var stringArray = error.ErrorMessage.Split(splitterString, StringSplitOptions.None);

                for (int i = 0; i < stringArray.Count(); i++)
                {
                    // Likewise, a literal backslash-t followed by a space becomes three spaces.
                    // For example, the literal text A\r\n\t B yields the lines A and "   B".
                    replacedString = stringArray[i].Replace(@"\t ", "   ");
                    errorMessageList.Add(replacedString);
                }

                // Each message is followed by one empty entry, so two errors with one line each
                // give four entries, and an empty input gives an empty array.
                errorMessageList.Add(""); // Insert a space between each error message
            }

            return errorMessageList.ToArray();
        }

        /// <summary>
        /// Joins each error's inner exception message, followed by two spaces, into one message
        /// box. A null inner message adds only the spaces.
        /// </summary>
        private void ShowInnerExceptionMessage(ResultInfo result)
        {
            string innerExceptionMessage = string.Empty;

            foreach (var error in result.Errors)
            {
                innerExceptionMessage = innerExceptionMessage + error.InnerExceptionMessage + "  ";
            }

            Log.Debug($"ImportSyncService.ShowInnerExceptionMessage|start show error message box|");
            _messageBoxService.ShowErrorMessage(innerExceptionMessage);
            Log.Debug($"ImportSyncService.ShowInnerExceptionMessage|finish show error message box|");
        }

        #endregion Private Methods
    }
}
