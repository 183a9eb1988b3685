using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using Prism.Events;
using Unity;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Admin.UI.Services;
using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.UI.Services;
using LormeNix.Defaults.Interfaces.Enumerations;
using LormeNix.Fusion.Resources.Properties;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Settings;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Projects.UI.Services {
    public partial class ImportExportService : StructureServiceBase {

        #region Fields
        private readonly IUnityContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly FilepathService _filepathService;
        private readonly ImportSyncService _importSyncService;
        private readonly MaterialService _materialService;
        private readonly ICommonDialogService _commonDialogService;
        private readonly RemoteUserService _remoteUserService;
        private readonly ItemCreatorUpdater _itemCreatorUpdater;
        private readonly LormeNix.Management.Settings.ManagementUserSettings _managementUserSettings;
        private readonly GroupCreatorUpdater _groupCreatorUpdater;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly IStructureSyncOnExportService _structureSyncOnExportService;
        private readonly IItemManagerBC _itemManagerBC;
        private readonly ICommonService _commonService;
        private readonly ICompanyProfileManagerBC _companyProfileManagerBC;
        private readonly InputOutputProcessHelper _inputOutputProcessHelper;
        private readonly ITreeLabelHelper _labelHelper;
        private readonly UserDefinedValueManagerBC _udvManagerBC;
        private IEnumerable<BrokenRule> _modelOrTrussImportErrors;
        private Facility _facility;
        private ConfigurationBlock _materialsConfigBlock;
        private List<MaterialCostSchemeHandle> _materialCostCategoryList;
        private Dictionary<Guid, string> _laborCostSchemes;
        private List<MgmtScheme> _availableImportPatterns;
        private IEnumerable<ApplicationSelectionListItem> _setTypes;
        private List<Service> _serviceList;
        private List<MaterialCategoryModel> _materialCategories;
        private List<ApplicationCategoryModel> _applicationCategories;
        private Dictionary<Guid, List<IMaterialProduct>> _validMaterialsPerCategory;
        private List<Formula> _formulas;
        private List<Tuple<IndividualItem, int>> _aggregatedItems;
        private Dictionary<int, Guid> _setIdMap; //exported SetID and corresponding SetGUIDs from the Materials DB installed in the system
        // Value x in pair means really: [item x-1 should show next its list item x]
        // (Because the first pair has (0, .. ), but we want to show it up as the first item of the list,
        // so all the others must move by one.)
        // However, since this list to map has been taken over from the .pmp file, the "x" in case of labor cost schemes
        // may actually matter, whereas for the cutting schemes it is dysfunctional.
        private IEnumerable<IdValuePair> _cuttingSchemeIdValuePairs;
        private IEnumerable<IdValuePair> _laborCostSchemeIdValuePairs;
        private IEnumerable<IdValuePair> _workStationsIdValuePairs;
        private IEnumerable<ApplicationSelectionListItem> _deliveryGroupTypes;
        private IEnumerable<ApplicationSelectionListItem> _productionGroupTypes;
        private IEnumerable<AuditConfigurationInfo> _auditConfigurations;
        private List<Tuple<long, IEnumerable<AuditHistoryNode>>> _auditHistoryNodesToExport;
        private List<Tuple<Guid, List<HistoryRecord>>> _auditHistoryRecordsToImport;
        private List<ConstantValue> _constantValues;
        private List<UserDefinedField> _userDefinedFields;
        private List<Administration.BusinessEntities.UserManagement.Employee> _employees;
        private ApplicationSelectionListCategory _skillsCategory; 

        #endregion Fields

        /// <summary>
        /// The controller, file path service, business organization configuration service and
        /// security API go to StructureServiceBase. The other dependencies are kept in fields, and
        /// auditManager is stored in _auditManager.
        /// </summary>
        public ImportExportService(IUnityContainer container,
                                   IEventAggregator eventAggregator,
                                   IProjectsController controller,
                                   FilepathService filepathService,
                                   ImportSyncService importSyncService,
                                   MaterialService materialService,
                                   ICommonDialogService commonDialogService,
                                   IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
                                   RemoteUserService remoteUserService,
                                   ItemCreatorUpdater itemCreatorUpdater,
                                   ManagementUserSettings managementUserSettings,
                                   GroupCreatorUpdater groupCreatorUpdater,
                                   LormeNix.Infrastructure.Entity.ISecurityAPI securityAPI,
                                   IStructureManagerBC structureManagerBC,
                                   IStructureSyncOnExportService structureSyncOnExportService,
                                   IItemManagerBC itemManagerBC,
                                   ICompanyProfileManagerBC companyProfileManagerBC,
                                   ICommonService commonService,
                                   InputOutputProcessHelper inputOutputProcessHelper,
                                   ITreeLabelHelper labelHelper,
                                   AuditManager auditManager,
                                   UserDefinedValueManagerBC userDefinedValueManagerBC)
            : base(filepathService, controller, businessOrganizationConfigurationService, securityAPI) {
            _container = container;
            _eventAggregator = eventAggregator;
            _filepathService = filepathService;
            _importSyncService = importSyncService;
            _materialService = materialService;
            _commonDialogService = commonDialogService;
            _remoteUserService = remoteUserService;
            _itemCreatorUpdater = itemCreatorUpdater;
            _managementUserSettings = managementUserSettings;
            _groupCreatorUpdater = groupCreatorUpdater;
            _structureManagerBC = structureManagerBC;
            _structureSyncOnExportService = structureSyncOnExportService;
            _itemManagerBC = itemManagerBC;
            _companyProfileManagerBC = companyProfileManagerBC;
            _commonService = commonService;
            _inputOutputProcessHelper = inputOutputProcessHelper;
            _labelHelper = labelHelper;
            _auditManager = auditManager;
            _udvManagerBC = userDefinedValueManagerBC;
        }

        #region Public Methods
        /// <summary>
        /// A structure import needs the base structure-operation check and the import rules in
        /// CanImportEntity. Because the &amp;&amp; short-circuits, CanImportEntity only runs when
        /// the base check passes.
        /// </summary>
        public bool CanImportStructure() {

            Structure structureToImportTo = GetStructure();
            
            bool result = CanPerformStructureOperation(structureToImportTo) && CanImportEntity(structureToImportTo);

            return result;
        }

        /// <summary>
        /// Only the entity-level import rules apply here; the structure-operation check used for
        /// structures is not made.
        /// </summary>
        public bool CanImportOrderTransaction() {

            OrderTransaction orderTransactionToImportTo = GetOrderTransaction();

            // A null current order transaction gives false, because CanImportEntity rejects null.
            bool result = CanImportEntity(orderTransactionToImportTo);

            return result;
        }

        /// <summary>
        /// Null file details make ImportEntity ask the user for the import file, and existing
        /// structure import patterns are not reused.
        /// </summary>
        public void ImportStructure() {

            Structure structureToImportTo = GetStructure();

            ImportEntity(structureToImportTo, null, false);
        }

        /// <summary>
        /// Passing importExportFileDetails skips the file dialog.
        /// useExistingStructureImportPatterns is handed on to the structure import step.
        /// </summary>
        public void ImportOrderTransaction(ImportExportFileDetails importExportFileDetails = null, bool useExistingStructureImportPatterns = false) {

            OrderTransaction orderTransactionToImportTo = GetOrderTransaction();

            ImportEntity(orderTransactionToImportTo, importExportFileDetails, useExistingStructureImportPatterns);
        }

        /// <summary>
        /// Mirrors CanImportStructure for export: the base structure-operation check comes first
        /// and short-circuits the export rules.
        /// </summary>
        public bool CanExportStructure() {

            Structure structureToExport = GetStructure();

            bool result = CanPerformStructureOperation(structureToExport) && CanExportEntity(structureToExport);

            return result;
        }

        public bool CanExportOrderTransaction() {

            OrderTransaction orderTransactionToExport = GetOrderTransaction();

            bool result = CanExportEntity(orderTransactionToExport);

            return result;
        }

        /// <summary>
        /// The export counterpart of ImportStructure, applied to the structure currently selected.
        /// </summary>
        public void ExportStructure() {

            Structure structureToExport = GetStructure();

            ExportEntity(structureToExport);
        }

        public void ExportOrderTransaction() {

            OrderTransaction orderTransactionToExport = GetOrderTransaction();

            ExportEntity(orderTransactionToExport);
        }
        #endregion Public Methods

        #region Import Methods
        /// <summary>
        /// Returns true only when four things hold: the entity is an OrderTransaction or a
        /// Structure, it is neither archived nor purged, it is not a linked structure, and the
        /// owning order transaction is not blocked by another user's export lock.
        /// </summary>
        private bool CanImportEntity(Infrastructure.Entity.BaseEntity entityToImportTo) {

            // Null and any entity type other than the two handled ones both give false.
            if (entityToImportTo == null) {
                return false;
            }

            var orderTransactionToImportTo = entityToImportTo as OrderTransaction;
            var structureToImportTo = entityToImportTo as Structure;

            if (orderTransactionToImportTo == null && structureToImportTo == null) {
                return false;
            }

            // Holds for either entity type, though the name mentions only the order transaction.
            // Each branch below sets it from that entity's own archived and purged flags.
            bool canEditSelectedOrderTransaction = true;

            if (orderTransactionToImportTo != null) {
                canEditSelectedOrderTransaction = !orderTransactionToImportTo.IsArchived && !orderTransactionToImportTo.IsPurged;
            } else if (structureToImportTo != null) {
                canEditSelectedOrderTransaction = !structureToImportTo.IsArchived && !structureToImportTo.IsPurged;
            }

            // This is true only when the target is a structure and that structure is linked. The
            // result below needs it to be false, so a linked structure cannot be imported into
            // directly. An order transaction target always gives false here.
            bool canImportToSelectedStructure = orderTransactionToImportTo == null ? structureToImportTo.IsLinked : false;
            // The lock is always checked on the order transaction. For a structure that is its
            // TransactionsId; for an order transaction it is its own Id.
            Guid orderTransactionId = orderTransactionToImportTo == null ? structureToImportTo.TransactionsId : orderTransactionToImportTo.Id;

            EntityLock orderTransactionLock = _inputOutputProcessHelper.GetEntityLock(orderTransactionId, _controller.ShellId);

            // No lock, or an edit lock, allows import. An export lock allows it only when the
            // current user owns it. For example, a structure that is not linked and not archived,
            // under an export lock owned by another user, gets false here and so false overall.
            bool canImportToOrderTransaction = (orderTransactionLock == null) ||
                                               (orderTransactionLock.IsEditLock) ||
                                               (orderTransactionLock.IsExportLock && orderTransactionLock.IsLockOwnerCurrentUser);

            bool result = canEditSelectedOrderTransaction && !canImportToSelectedStructure && canImportToOrderTransaction;

            return result;
        }

        /// <summary>
        /// Runs the whole import for one target and reports the result to the user. Every failure
        /// after the model files were unlocked locks them again. The finally block removes the
        /// working directory and shows the success message only when importedSuccessfully is still
        /// true.
        /// </summary>
        private void ImportEntity(Infrastructure.Entity.BaseEntity entityToImportTo, ImportExportFileDetails importExportFileDetails, bool useExistingStructureImportPatterns) {

            if (entityToImportTo == null) {
                return;
            }

            var orderTransactionToImportTo = entityToImportTo as OrderTransaction;
            var structureToImportTo = entityToImportTo as Structure;

            if (orderTransactionToImportTo == null && structureToImportTo == null) {
                return;
            }

            EntityCollection<Structure> selectedStructures;
            // For an order transaction import, all of its structures are imported. For a single
            // structure, the list holds just that structure, and the owning order transaction is
            // taken from GetOrderTransaction for locking, saving and messages.
            bool structureExportRequired = orderTransactionToImportTo != null;
            if (structureExportRequired) {
                selectedStructures = orderTransactionToImportTo.GetStructures();
            } else {
            orderTransactionToImportTo = GetOrderTransaction();
                selectedStructures = new EntityCollection<Structure>{ structureToImportTo};
            }

            // Called before any lock or file work so that the cached lookup fields are ready for
            // the later steps.
            InitializeImportExportProcessData(orderTransactionToImportTo);

            bool importedSuccessfully = true;
            BrokenRule importBrokenRule = null;

            try {
                // Records whether model files were unlocked, so that each early exit and failure
                // path knows to lock them again with LockAllModelFilesInOT.
                bool modelFilesLockedBeforeImport = false;

                // If the current user has a export lock on the OT object, the models files that have been locked by remote user should be unlocked to allow importing of all the latest edits in the model file.
                EntityLock existingLock = _inputOutputProcessHelper.GetEntityLock(orderTransactionToImportTo.Id, _controller.ShellId);
                if (existingLock != null && existingLock.IsExportLock && existingLock.IsLockOwnerCurrentUser) {
                    modelFilesLockedBeforeImport = AttemptToUnlockAllModelFiles(selectedStructures);
                }

                // The file dialog only runs when the caller passed no details. A null result ends
                // the import. importedSuccessfully is set to false first so that the finally block
                // shows no success message.
                bool hadCustomSelectedPath = !(importExportFileDetails == null);
                if (!hadCustomSelectedPath) {
                importExportFileDetails = _inputOutputProcessHelper.GetImportFileDetails(_managementUserSettings);
                    if (importExportFileDetails == null) {
                        importedSuccessfully = false;
                        // Restores the model file locks that were released above, so that
                        // cancelling leaves them as they were.
                        if (modelFilesLockedBeforeImport) {
                            _remoteUserService.LockAllModelFilesInOT(orderTransactionToImportTo);
                        }
                        return;               //The dialog was not successful - user cancelled or something went wrong. Can exit the import process.
                    }
                }

                // A false result ends the import silently here. The finally block still cleans up
                // the working directory, because the file details are set by now.
                importedSuccessfully = PrepareForImport(selectedStructures, orderTransactionToImportTo, structureExportRequired, importExportFileDetails);
                if (!importedSuccessfully) {
                    if (modelFilesLockedBeforeImport) {
                        _remoteUserService.LockAllModelFilesInOT(orderTransactionToImportTo);
                    }
                    return;
                }

                //A save needs to be done because when changing the facility should the template file be replaced
                //and after a import process completes the model files are also saved.
                importedSuccessfully = _controller.ExecuteShellSave(false);
                if (!importedSuccessfully) {
                    if (modelFilesLockedBeforeImport) {
                        _remoteUserService.LockAllModelFilesInOT(orderTransactionToImportTo);
                    }
                    return;
                }

                // The wait cursor is cleared after the structure imports and again in finally, so
                // an exception cannot leave it set.
                Mouse.OverrideCursor = Cursors.Wait;

                //First process the OT attachments
                if (structureExportRequired && !string.IsNullOrWhiteSpace(orderTransactionToImportTo.AttachmentPath.FullPath)) {
                    // The attachment source is built from the extracted working directory plus two
                    // folder names taken from resources. The target is the order transaction's own
                    // attachment path. A failed copy may also fill importBrokenRule for the error
                    // message below.
                    var attachmentsFolder = System.IO.Path.Combine(importExportFileDetails.ImportWorkingDirectoryPath, LormeNix.ProjectManagement.Resources.Resource.ImportExport_AttachmentsRootFolder, LormeNix.ProjectManagement.Resources.Resource.ImportExport_AttachmentsOTFolder);
                    importedSuccessfully = _inputOutputProcessHelper.CopyFilesInDirectory(attachmentsFolder, orderTransactionToImportTo.AttachmentPath.FullPath, true, null, out importBrokenRule);
                }

                //Import the user defined values
                if (importedSuccessfully && structureExportRequired && importExportFileDetails.DataToImportDetails.OrderTransactionInfo != null) {
                    // each time, only one rule might be contained
                    importBrokenRule = ImportUserDefinedValues(orderTransactionToImportTo, importExportFileDetails.DataToImportDetails.OrderTransactionInfo.UserDefinedValues).FirstOrDefault();
                    // Only the first broken rule is kept, and its presence alone marks the step as
                    // failed.
                    importedSuccessfully = importBrokenRule == null;
                }

                // Each step runs only if the steps before it succeeded. The out rule from
                // ImportStructures replaces any earlier rule, which is valid because this step
                // runs only when no earlier one failed.
                if (importedSuccessfully) {
                    //Import the Structures one at a time
                    importedSuccessfully = ImportStructures(selectedStructures, orderTransactionToImportTo, importExportFileDetails, useExistingStructureImportPatterns, out importBrokenRule);
                }

                Mouse.OverrideCursor = null;

                if (importedSuccessfully) {
                    // The lock is looked up again through LockHelper using the shell id as a
                    // string, because it may have changed since the check before import.
                    EntityLock orderTransactionLock = LormeNix.Infrastructure.ManagerBC.LockHelper.FindEntityLock(orderTransactionToImportTo.Id, _controller.ShellId.ToString());

                    //Once all structures have been imported, remove the Export Lock if the user has one
                    if (orderTransactionLock != null) {
                        // RemoveExportLock returns the updated lock. If it still reports an export
                        // lock, removal failed: the user is told, and the success message is
                        // withheld. Model files are still unlocked and the shell is still saved.
                        orderTransactionLock = LockHelper.RemoveExportLock(orderTransactionLock);
                        if (orderTransactionLock.IsExportLock) {
                            //couldn't remove the lock for some reason
                            _inputOutputProcessHelper.ShowErrorMessage(LormeNix.ProjectManagement.Resources.Resource.ImportExport_CannotRemoveExportLockError);
                            importedSuccessfully = false;
                        }
                    }
                    // Model files are unlocked on every successful path, whether or not they were
                    // unlocked before the import.
                    _remoteUserService.UnlockAllModelFilesInOT(orderTransactionToImportTo);

                    // A failed final save sets importedSuccessfully to false and returns. The
                    // finally block then cleans up without showing a success message.
                    if (!_controller.ExecuteShellSave(false)) {
                        importedSuccessfully = false;
                        return;
                    }
                } else {
                //Show an error message to let the user know that the Import process failed
                    if (modelFilesLockedBeforeImport) {
                        _remoteUserService.LockAllModelFilesInOT(orderTransactionToImportTo);
                    }

                    //Display import broken rule
                    _inputOutputProcessHelper.ShowErrorMessage(_inputOutputProcessHelper.GetFormattedErrorMessage(false, true, LormeNix.ProjectManagement.Resources.Resource.ImportExport_ImportProcessFailedError, importBrokenRule));
                }
            } catch {
                // Setting the flag to false stops the finally block from showing a success message
                // for a failed import. The exception is then rethrown unchanged.
                importedSuccessfully = false;
                throw;
            } finally {
                // Cleanup also runs for caller-supplied file details. It only runs when details
                // exist, so a cancelled dialog has nothing to remove.
                if (importExportFileDetails != null) {
                    _inputOutputProcessHelper.CleanUpAfterImportExport(importExportFileDetails.ImportWorkingDirectoryPath);
                }

                Mouse.OverrideCursor = null;

                if (importedSuccessfully) {
                    // The message text depends on the target type: the order transaction text when
                    // all structures were imported, the structure text for a single structure.
                    MessageBoxEx.ShowInformationMessage(structureExportRequired ? LormeNix.ProjectManagement.Resources.Resource.ImportExport_TransactionImportSuccessful : LormeNix.ProjectManagement.Resources.Resource.ImportExport_StructureImportSuccessful, Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.OK, FindActiveWindow());
                }
            }
        }
        #endregion Import Methods
    }
}
