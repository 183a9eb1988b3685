using Shared.UI.PropertyGrid.OptionManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.DataTransferLib;
using LormeNix.Common.UI.Services;
using LormeNix.DataTransfer.Plugin.MessengerService.DTO;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using static LormeNix.Infrastructure.Entity.SysInfo;
using LormeNix.Infrastructure.LogonComponent.BusinessLogic;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.Settings;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.MessengerService.DataTransferObjects;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using IFilepathService = LormeNix.ProjectManagement.BusinessManagers.IFilepathService;
using IBusinessOrganizationConfigurationService = LormeNix.Admin.UI.Services.IBusinessOrganizationConfigurationService;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Holds only the readonly dependencies set in the constructor; plug-ins are resolved afresh on
    /// every call from the alternate-path flag of the transaction or job information involved.
    /// </summary>
    public class ExternalProgramsService : IExternalProgramsService
    {
        private readonly IDataContextService _dataContextService;
        private readonly IBusinessOrganizationConfigurationService _businessOrganizationConfigurationService;
        private readonly ICommonDialogService _dialogService;
        /// <summary>
        /// Invoked on each structure opening rather than once here, so each check works with
        /// whatever settings service the factory returns at that moment.
        /// </summary>
        private readonly Func<IDualModeSettingsService> _dualModeSettingsFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly IFilepathService _filePathService;
        private readonly IJobNameConfigurationSettingsManager _jobNameConfigurationSettingsManager;
        private readonly ILockHelperService _lockHelper;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        private readonly LormeNix.Common.BusinessManagers.IModelRetrievalAPI _modelRetrievalAPI;
        private readonly IPlugInService _plugInService;
        private readonly IProjectManagerBC _projectManagerBC;
        private readonly IStructureManagerBC _structureManagerBC;
        private readonly ISystemSettingsManagerBC _systemSettingsManagerBC;
        private readonly IUserPrivilegeService _userPrivilegeService;

        public ExternalProgramsService(
            IBusinessOrganizationConfigurationService businessOrganizationConfigurationService,
            IDataContextService dataContextService,
            ICommonDialogService dialogService,
            Func<IDualModeSettingsService> dualModeSettingsFactory,
            IEventAggregator eventAggregator,
            IFilepathService filePathService,
            IJobNameConfigurationSettingsManager jobNameConfigurationSettingsManager,
            ILockHelperService lockHelperService,
            IModelRetrievalAPI modelRetrievalAPI,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IPlugInService plugInService,
            IProjectManagerBC projectManagerBC,
            IStructureManagerBC structureManagerBC,
            ISystemSettingsManagerBC systemSettingsManagerBC,
            IUserPrivilegeService userPrivilegeService)
        {
            _businessOrganizationConfigurationService = businessOrganizationConfigurationService;
            _dataContextService = dataContextService;
            _dialogService = dialogService;
            _dualModeSettingsFactory = dualModeSettingsFactory;
            _eventAggregator = eventAggregator;
            _filePathService = filePathService;
            _jobNameConfigurationSettingsManager = jobNameConfigurationSettingsManager;
            _lockHelper = lockHelperService;
            _modelRetrievalAPI = modelRetrievalAPI;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _plugInService = plugInService;
            _projectManagerBC = projectManagerBC;
            _structureManagerBC = structureManagerBC;
            _systemSettingsManagerBC = systemSettingsManagerBC;
            _userPrivilegeService = userPrivilegeService;
        }

        #region IExternalProgramsService Members

        /// <summary>
        /// Both flags pass straight through to the plug-in service.
        /// </summary>
        public bool IsModelApplicationPlugInAvailable => _plugInService.IsModelApplicationPlugInAvailable;
        public bool IsEngineeringApplicationPlugInAvailable => _plugInService.IsEngineeringApplicationPlugInAvailable;

        /// <summary>
        /// A null path returns false without consulting any plug-in; otherwise the plug-in matching
        /// the alternate-path flag decides.
        /// </summary>
        public bool CheckIsJobFileLocked(string jobFileNameWithFullPath, bool useAlternateJobPath)
        {
            var isLocked = false;

            if (jobFileNameWithFullPath != null)
            {
                var modelAppPlugIn = _plugInService.GetModelApplicationPlugIn(useAlternateJobPath);
                isLocked = modelAppPlugIn.CheckIsJobLocked(jobFileNameWithFullPath);
            }
            return isLocked;
        }

        /// <summary>
        /// Uses the job portal and model path recorded in the job information, so it expects the
        /// object produced by PopulateOptionManagerFromStructure.
        /// </summary>
        public void CloseStructureJob(ExternalJobInformation jobInformation)
        {
            var modelAppPlugIn = _plugInService.GetModelApplicationPlugIn(jobInformation.UseAlternateJobPath);
            modelAppPlugIn.CloseJob(jobInformation.JobPortal, jobInformation.ModelFilePath);
        }

        /// <summary>
        /// Runs the same checks as opening a structure but discards the checkout flag and
        /// engineering job path. Returns null when any check fails, after the error has already
        /// been shown. structure.ModelId must have a value, because .Value is read when the result
        /// is built.
        /// </summary>
        public ExternalJobInformation PopulateOptionManagerFromStructure(OptionManagerControl optionManager,
            Structure structure, bool createNew)
        {
            var orderTransaction = _structureManagerBC.GetOrderTransactionFromStructure(structure);

            var modelApp = GetModelAppForStructureOpening(orderTransaction, structure,
                out var modelPath, out _, out _);

            if (modelApp != null)
            {
                return new ExternalJobInformation(
                    modelApp.PopulateOptionManagerControl(optionManager, modelPath.FilePath, createNew),
                    modelPath.FilePath, structure.ModelId.Value, structure.Id,
                    orderTransaction.UseAlternateDesignPath);
            }
            return null;
        }

        /// <summary>
        /// If no plug-in is available for the job's path mode, the call does nothing.
        /// </summary>
        public void ProcessChangedOptionsJobData(OptionManagerControl optionManager,
            ExternalJobInformation jobInformation)
        {
            var modelAppPlugIn = _plugInService.GetModelApplicationPlugIn(jobInformation.UseAlternateJobPath);
            modelAppPlugIn?.ProcessChangedOptionsJobData(optionManager, jobInformation.JobPortal);
        }

        /// <summary>
        /// Saves in the plug-in first, then records the save time through the management model API,
        /// then publishes the structure and model ids so subscribers know a sync is needed. The
        /// last two steps run even when the plug-in is null.
        /// </summary>
        public void SaveStructureJob(ExternalJobInformation jobInformation)
        {
            var modelAppPlugIn = _plugInService.GetModelApplicationPlugIn(jobInformation.UseAlternateJobPath);
            modelAppPlugIn?.SaveJob(jobInformation.JobPortal);

            var modelApi = ManagementAPIFactory.Create<IManagementModelAPI>();
            modelApi.ModelSaved(jobInformation.ModelId, DateTime.Now);

            _eventAggregator.GetEvent<SyncIsRequiredNotificationEvent>()
                .Publish(new SyncIsRequiredNotificationEventArgs(jobInformation.StructureId, jobInformation.ModelId));
        }

        /// <summary>
        /// The lookup returns a nullable pair whose Value and Key feed the clone call; a missing
        /// result throws on .Value. If cloning fails, nothing is opened and no message is shown
        /// here. First throws if the clone holds no structure with this database id.
        /// </summary>
        public void OpenStructure(long structureDbId)
        {
            var oldest = _orderTransactionManagerBC.GetOrderTransactionIdByEntityIdAndType(structureDbId, BusinessObjectType.Structure);
            var orderTransaction = _orderTransactionManagerBC.GetClonedOrderTransaction(oldest.Value.Value, out var failed, oldest.Value.Key, true, true, true);
            if (!failed)
            {
                var structure = orderTransaction.Structures.First(s => s.DatabaseId == structureDbId);
                OpenStructure(orderTransaction, structure);
            }
        }

        /// <summary>
        /// Resolves the structure's own order transaction and opens the whole model with no
        /// specific view.
        /// </summary>
        public void OpenStructure(Structure structure)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            OpenStructure(_structureManagerBC.GetOrderTransactionFromStructure(structure), structure);
        }

        /// <summary>
        /// Both arguments are required, but the elevation view is applied only when the component
        /// item is eligible for it; otherwise the model opens normally.
        /// </summary>
        public void OpenElevation(Structure structure, ComponentItem componentItem)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }
            if (componentItem == null)
            {
                throw new ArgumentNullException("componentItem");
            }
            OpenStructure(_structureManagerBC.GetOrderTransactionFromStructure(structure), structure, componentItem);
        }

        /// <summary>
        /// Checks privilege and creates the base directory, but does not go through the
        /// archive/purge check or the secondary sync used by model opening. A missing engineering
        /// plug-in leads to no action and no message.
        /// </summary>
        public void OpenEngineering(Structure structure, ComponentItem componentItem = null)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            var transaction = _structureManagerBC.GetOrderTransactionFromStructure(structure);
            if (HasPrivilege(transaction))
            {
                var basePath = _modelRetrievalAPI.GetModelPath(structure.DatabaseId.Value).FullPath;
                // Only roof and floor truss components open a single truss. For example, a
                // roof-truss item named T01 gives componentName "T01" and calls OpenTruss, while
                // any other product type or a null item gives an empty name and opens the whole
                // job.
                var componentName = componentItem != null && (componentItem.Component.ProductType == ProductCategoryEnum.RoofTruss || componentItem.Component.ProductType == ProductCategoryEnum.FloorTruss) ? componentItem.Name : string.Empty;
                var engJobFile = _structureManagerBC.GetEngineeringJobFilePath(structure);

                BrokenRule message;

                // On failure the broken rule's message is shown and no plug-in is contacted.
                if (_filePathService.TryCreateDirectory(basePath, out message))
                {
                    var engineeringAppPlugIn = _plugInService.GetEngineeringApplicationPlugIn(transaction.UseAlternateDesignPath);
                    if (engineeringAppPlugIn != null)
                    {
                        if (String.IsNullOrEmpty(componentName))
                        {
                            engineeringAppPlugIn.OpenJob(basePath, engJobFile);
                        }
                        else
                        {
                            engineeringAppPlugIn.OpenTruss(basePath, componentName, engJobFile);
                        }
                    }
                }
                else
                {
                    _dialogService.ShowErrorMessage(message.ErrorMessage);
                }
            }
            else
            {
                _dialogService.ShowErrorMessage(Fusion.Resources.Resource.InvalidPermission);
            }
        }

        #endregion

        /// <summary>
        /// Builds the display options from the model id, the engineering job file, the model file
        /// path and the structure id, and hands them to the chosen plug-in. Nothing happens if
        /// GetModelAppForStructureOpening returned null, since it has already reported why.
        /// </summary>
        private void OpenStructure(OrderTransaction transaction, Structure structure, ComponentItem componentItem = null)
        {
            var modelApp = GetModelAppForStructureOpening(transaction, structure,
                out var modelPath, out var isModelCheckedOut,
                out var engineeringJobFile);

            if (modelApp != null)
            {
                var options = new DisplayModelOptions(structure.ModelId.Value, engineeringJobFile);
                options.ModelFilePath = modelPath.FilePath;
                options.StructureID = structure.Id;
                if (componentItem != null && componentItem.IsEligibleForElevationView)
                {
                    options.ViewToOpen = ModelView.Elevation;
                    // Only the first framing model reference of the item is used to pick the item
                    // to show in the elevation.
                    options.FramingIDOfViewedItem = componentItem.FramingModelReferences[0].ModelEntitiesId;
                }

                // In alternate-path mode the secondary design program configuration code from
                // system settings is passed on; it is null when no settings are returned.
                if (transaction.UseAlternateDesignPath)
                {
                    var systemSettings = _systemSettingsManagerBC.Get();
                    modelApp.DisplayModel(options, systemSettings?.SecondaryDesignProgramConfgurationCode);
                }
                else
                {
                    modelApp.DisplayModel(options);
                }
            }
        }

        /// <summary>
        /// The out values are set first, so every early return yields an empty DirectoryPath, false
        /// and an empty string. Returns null after showing an error for an archived or purged
        /// transaction, a missing privilege or a failed directory creation, and returns null
        /// silently when no plug-in is available.
        /// </summary>
        private IModelApp GetModelAppForStructureOpening(OrderTransaction transaction,
            Structure structure, out DirectoryPath modelPath, out bool isModelCheckedOut,
            out string engineeringJobFile)
        {
            IModelApp modelApp = null;
            modelPath = new DirectoryPath();
            isModelCheckedOut = false;
            engineeringJobFile = string.Empty;

            if (transaction.IsArchived || transaction.IsPurged)
            {
                _dialogService.ShowErrorMessage(Fusion.Resources.Resource
                    .Structure_IsArchivedOrPurgedCannotBeOpened);
                return modelApp;
            }

            // Sync runs only when the transaction has a facility, that facility's dual-mode
            // settings list Projects among the applications running against the secondary, and the
            // secondary context is unique. It happens before the privilege check, so it runs even
            // if opening is later refused.
            var dualModeSettingsService = _dualModeSettingsFactory.Invoke();
            var facility = _businessOrganizationConfigurationService.GetFacility(transaction);
            if (facility != null &&
                dualModeSettingsService.GetDualModeSettings(facility.Id).ApplicationsRunningAgainstSecondary
                    .Contains(DualModeApplication.Projects) &&
                _dataContextService.IsSecondaryContextUnique())
            {
                SyncSecondaryDatabase();
            }

            if (HasPrivilege(transaction))
            {
                modelPath = _modelRetrievalAPI.GetModelPath(structure.DatabaseId.Value);
                // A checkout lock counts only when the current user owns it. The model path is
                // redirected when the checkout folder ends with the model's relative path and
                // exists. For example, lock path C:\Work\Jobs\A, relative path Jobs\A and model
                // file A.mdl give C:\Work\Jobs\A\A.mdl.
                var entityLock = _lockHelper.GetEntityLock(structure.TransactionsId);
                if (entityLock != null && entityLock.IsCheckoutLock &&
                    entityLock.IsLockOwnerCurrentUser)
                {
                    var checkOutLocation = Path.Combine(entityLock.LockCheckoutPath,
                        Path.GetFileName(modelPath.FilePath));

                    if (entityLock.LockCheckoutPath.EndsWith(modelPath.RelativePath) &&
                        _filePathService.DoesDirectoryExist(entityLock.LockCheckoutPath))
                    {
                        isModelCheckedOut = true;
                        modelPath = new DirectoryPath(checkOutLocation);
                    }
                }

                BrokenRule message;

                // The directory is created or confirmed for whichever path was chosen above, the
                // checkout location or the standard model path.
                if (_filePathService.TryCreateDirectory(modelPath.FullPath, out message))
                {
                    modelApp = _plugInService.GetModelApplicationPlugIn(transaction.UseAlternateDesignPath);

                    if (modelApp != null)
                    {
                        // The engineering job path is looked up only once a plug-in exists, so a
                        // missing plug-in leaves the out value empty.
                        engineeringJobFile = _structureManagerBC.GetEngineeringJobFilePath(structure);
                        if (isModelCheckedOut)
                        {
                            // For a checked-out model, the engineering job file keeps its file
                            // name but is moved into the checkout folder beside the model.
                            engineeringJobFile = Path.Combine(modelPath.FullPath, Path.GetFileName(engineeringJobFile));
                        }
                        if (!_filePathService.DoesFileExist(engineeringJobFile))
                        {
                            //if it doesn't exist we need to make sure that the engineering job is named correctly
                            _structureManagerBC.UpdateJobNumber(structure, transaction.Reference);
                            // Job name settings come from the project's facility and the name also
                            // depends on the project category. The number and name are updated
                            // before the file is created.
                            var project = _projectManagerBC.GetProjectByOrderTransaction(transaction);
                            _structureManagerBC.UpdateStructureJobName(structure,
                                _jobNameConfigurationSettingsManager.GetJobNameSettings(project.FacilityId),
                                project.Category, transaction);
                            _structureManagerBC.CreateEngineeringJobFile(structure);
                        }
                    }
                }
                else
                {
                    _dialogService.ShowErrorMessage(message.ErrorMessage);
                }
            }
            else
            {
                _dialogService.ShowErrorMessage(Fusion.Resources.Resource.InvalidPermission);
            }
            return modelApp;
        }

        /// <summary>
        /// A transaction with no facility gets Privilege.None and fails. The test requires the Read
        /// bit, so Read combined with other bits passes, while a privilege without Read fails.
        /// </summary>
        private bool HasPrivilege(OrderTransaction transaction)
        {
            var facility = _businessOrganizationConfigurationService.GetFacility(transaction);
            var privilege = Privilege.None;
            if (facility != null)
            {
                privilege = _userPrivilegeService.GetCurrentUserPrivilege(ProjectManagementPermission.ProjectManagementStructureFunctionArea, facility);
            }
            return (privilege & Privilege.Read) == Privilege.Read;
        }

        #region Secondary Database Sync

        /// <summary>
        /// Registers the query and result types with the messenger before sending. It sends the
        /// last sync time stored in the secondary database together with the primary user id,
        /// imports every returned data set into the secondary context in update mode, then stores
        /// the response's sync time so the next request is incremental. Any exception is shown and
        /// logged, not rethrown.
        /// </summary>
        private void SyncData(Guid primaryUserId)
        {
            ConfigureMessengerServiceTypes.AddKnownTypes(new[] { typeof(SecondaryDBSyncQuery), typeof(SecondaryDBSyncResult) });

            try
            {
                var lastSync = GetLastSyncTimeUtc();
                SecondaryDBSyncResult syncResponse = null;

                // GetService returns null when no host is configured; a using block accepts a null
                // resource and skips Dispose, and no request is sent.
                using (var service = this.GetService())
                {
                    if (service != null)
                    {
                        syncResponse =
                            (SecondaryDBSyncResult)
                            service.Send(new SecondaryDBSyncQuery { LastSyncTimeUtc = lastSync, SyncUserId = primaryUserId });
                    }
                }

                if (syncResponse != null)
                {
                    var replicator = new DataReplicator();

                    foreach (var data in syncResponse.SyncData)
                    {
                        replicator.Import(_dataContextService.SecondaryContext, data, ImportMode.Update);
                    }

                    // Written only after all imports succeed. If an import throws, the catch skips
                    // this, and the next sync asks again from the previous time.
                    SetLastSyncTimeUtc(syncResponse.LastSyncTimeUtc);

                    // Reported errors do not undo the import or the stored sync time; they are
                    // shown as warnings after the data is saved.
                    if (syncResponse.Errors.Any())
                    {
                        _dialogService.ShowErrorMessages(Fusion.Resources.Resource.SecondaryDBSyncSuccessWithWarnings, syncResponse.Errors);
                    }
                }
            }
            catch (Exception ex)
            {
                _dialogService.ShowErrorMessage(String.Format(Fusion.Resources.Resource.SecondaryDBSyncFailWithException, ex.Message));
                SuiteLogger.Instance.WriteError(ex.ToString());
            }
        }

        /// <summary>
        /// The sync time lives in the secondary database's system info, not in the primary.
        /// </summary>
        private void SetLastSyncTimeUtc(DateTime lastSyncTimeUtc)
        {
            var updates = new Updates
            {
                LastSyncTimeUtc = lastSyncTimeUtc
            };
            SysInfoManagerBC.UpdateSysInfo(_dataContextService.SecondaryContext, updates);
        }

        private DateTime GetLastSyncTimeUtc()
        {
            var systemInfo = SysInfoManagerBC.GetSysInfo(_dataContextService.SecondaryContext);
            return systemInfo.LastSyncTimeUtc;
        }

        /// <summary>
        /// Returns null when the host name is empty or whitespace. Otherwise it builds a proxy from
        /// the configured host, port and certificate subject name plus a fixed service name.
        /// </summary>
        private MessengerServiceProxy GetService()
        {
            var managerBC = ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.SystemConfiguration.MessengerServiceSettingsManagerBC, MessengerServiceSettings>();

            MessengerServiceSettings messengerServiceSettings = managerBC.GetSettings();
            if (!string.IsNullOrWhiteSpace(messengerServiceSettings.ServiceHostName))
            {
                return MessengerServiceProxy.Create(
                    messengerServiceSettings.ServiceHostName,
                    messengerServiceSettings.ServicePort,
                    "LormeNix.Integration.MessengerService.WS",
                    messengerServiceSettings.CertSubjectName);
            }

            return null;
        }

        /// <summary>
        /// Finds the primary user by the current thread principal's name, where First throws if no
        /// user matches. It then looks up the secondary user by the same Id and replicates the user
        /// into the secondary database if absent. Data sync runs after the user exists there, and
        /// then the user's fields and permissions are aligned.
        /// </summary>
        private void SyncSecondaryDatabase()
        {
            var userManager = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>();
            var primaryDBUser = userManager.GetAllUsersInSystem().Where(x => x.UserName == Thread.CurrentPrincipal.Identity.Name).First();
            var secondaryUsers = userManager.GetAllUsersInSystem(_dataContextService.SecondaryContext);
            var secondaryDBUser = secondaryUsers.FirstOrDefault(x => x.Id == primaryDBUser.Id);

            if (secondaryDBUser == null)
            {
                var replicator = new DataReplicator();
                secondaryDBUser = replicator.ReplicateUser(_dataContextService.SecondaryContext, primaryDBUser, secondaryUsers);
            }

            SyncData(primaryDBUser.UserId);

            // Sync the user that was just created
            List<UserPermissionPrivilege> primaryDBPermissions;
            var updatedUser = secondaryDBUser.Clone() as User;

            // The update runs when the secondary copy lacks PasswordNeverExpires or any listed
            // field differs from the primary. The clone is then overwritten from the primary,
            // PasswordNeverExpires is forced to true, and only the differences against the
            // secondary user are persisted.
            if (!(updatedUser.PasswordNeverExpires &&
                primaryDBUser.Alias == secondaryDBUser.Alias &&
                primaryDBUser.FirstName == secondaryDBUser.FirstName &&
                primaryDBUser.LastName == secondaryDBUser.LastName &&
                primaryDBUser.MiddleName == secondaryDBUser.MiddleName &&
                primaryDBUser.Suffix == secondaryDBUser.Suffix &&
                primaryDBUser.JobTitle == secondaryDBUser.JobTitle &&
                primaryDBUser.UserIDNumber == secondaryDBUser.UserIDNumber &&
                primaryDBUser.Description == secondaryDBUser.Description &&
                primaryDBUser.MultipleLoginsAllowed == secondaryDBUser.MultipleLoginsAllowed &&
                primaryDBUser.IsActive == secondaryDBUser.IsActive &&
                primaryDBUser.RequiresPasswordChange == secondaryDBUser.RequiresPasswordChange && //intentionally check it here even though we will change this field if its needed
                primaryDBUser.IsDefault == secondaryDBUser.IsDefault &&
                primaryDBUser.DomainName == secondaryDBUser.DomainName &&
                primaryDBUser.Notes == secondaryDBUser.Notes &&
                primaryDBUser.IsAssociatedWithDomain == secondaryDBUser.IsAssociatedWithDomain &&
                primaryDBUser.CopyOptions == secondaryDBUser.CopyOptions &&
                !(primaryDBUser.SignatureId != secondaryDBUser.SignatureId)))
            {
                updatedUser.PasswordNeverExpires = true;
                updatedUser.Alias = primaryDBUser.Alias;
                updatedUser.FirstName = primaryDBUser.FirstName;
                updatedUser.LastName = primaryDBUser.LastName;
                updatedUser.MiddleName = primaryDBUser.MiddleName;
                updatedUser.Suffix = primaryDBUser.Suffix;
                updatedUser.JobTitle = primaryDBUser.JobTitle;
                updatedUser.UserIDNumber = primaryDBUser.UserIDNumber;
                updatedUser.Description = primaryDBUser.Description;
                updatedUser.MultipleLoginsAllowed = primaryDBUser.MultipleLoginsAllowed;
                updatedUser.IsActive = primaryDBUser.IsActive;
                updatedUser.RequiresPasswordChange = primaryDBUser.RequiresPasswordChange;
                updatedUser.IsDefault = primaryDBUser.IsDefault;
                updatedUser.DomainName = primaryDBUser.DomainName;
                updatedUser.Notes = primaryDBUser.Notes;
                updatedUser.IsAssociatedWithDomain = primaryDBUser.IsAssociatedWithDomain;
                updatedUser.CopyOptions = primaryDBUser.CopyOptions;
                updatedUser.SignatureId = primaryDBUser.SignatureId;

                IEnumerable<ChangedEntity> changes = ChangedEntityHelper.GetChanges(new ChangedEntityContext(null, false), secondaryDBUser, updatedUser);
                userManager.UpdateChanges(changes, _dataContextService.SecondaryContext);
            }

            // The primary permissions are limited to the structure and engineering functional
            // areas, and the secondary user's current assignments are reloaded from the secondary
            // store so the change set is computed against stored data.
            primaryDBPermissions = GetAllPermissionsForUser(primaryDBUser).ToList();
            var userPermissionPrivilegeManager = new UserPermissionPrivilegeManagerBC(_dataContextService.SecondaryContext);
            UserBC.ReplaceAssignedPermissions(secondaryDBUser, userPermissionPrivilegeManager.GetByParent(typeof(User), secondaryDBUser.Id));
            if (!ReferenceEquals(updatedUser.UserPermissionPrivileges, primaryDBPermissions))
            {
                // Two passes: first all permissions are cleared on the copy and that removal is
                // persisted, then the secondary assignments are reloaded, the primary set is
                // assigned and the additions are persisted as a separate change set.
                UserBC.ReplaceAssignedPermissions(updatedUser, new List<UserPermissionPrivilege>());
                var changes = ChangedEntityHelper.GetChanges(new ChangedEntityContext(null, false), secondaryDBUser, updatedUser);
                userManager.UpdateChanges(changes, _dataContextService.SecondaryContext);

                UserBC.ReplaceAssignedPermissions(secondaryDBUser, userPermissionPrivilegeManager.GetByParent(typeof(User), secondaryDBUser.Id));
                UserBC.ReplaceAssignedPermissions(updatedUser, primaryDBPermissions);
                changes = ChangedEntityHelper.GetChanges(new ChangedEntityContext(null, false), secondaryDBUser, updatedUser);
                userManager.UpdateChanges(changes, _dataContextService.SecondaryContext);
            }
        }

        /// <summary>
        /// Starts from the user's direct permissions in the structure and engineering areas, then
        /// adds role permissions in those areas whose id is not already present. For example, a
        /// direct permission 5 plus roles granting 5, 7 (engineering) and 9 (another area) give 5
        /// and a new entry for 7, and 9 is dropped.
        /// </summary>
        private IEnumerable<UserPermissionPrivilege> GetAllPermissionsForUser(User primaryDBUser)
        {
            var userRoleManager = ManagerBCMapper.Instance.GetManagerBC<UserRoleManagerBC, UserRole>();
            var roleManager = ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>();
            List<UserRole> userRoles = new List<UserRole>();
            List<PermissionEntity> permissions = new List<PermissionEntity>();
            var uPPToKeep = primaryDBUser.UserPermissionPrivileges.Where(x => x.PermissionEntity.FunctionalAreaResourceKey == "StructureFunctionArea_Structure" || x.PermissionEntity.FunctionalAreaResourceKey == "EngineeringFunctionalArea_Engineering").ToList();
            // Fills userRoles with the user's role assignments; each role is then loaded
            // separately to read its permissions.
            userRoleManager.GetByParent(primaryDBUser, userRoles);
            foreach (var roleId in userRoles.Select(ur => ur.RoleId))
            {
                var role = roleManager.Get(roleId);
                permissions.AddRange(role.RolePermissions.Select(rp => rp.PermissionEntity).ToList());
            }

            foreach (var rolePermission in permissions)
            {
                if (rolePermission.FunctionalAreaResourceKey == "EngineeringFunctionalArea_Engineering" ||
                    rolePermission.FunctionalAreaResourceKey == "StructureFunctionArea_Structure")
                {
                    // The kept list grows inside the loop, so a permission granted by several
                    // roles is added only once.
                    if (uPPToKeep.All(upp => upp.PermissionEntityId != rolePermission.Id))
                    {
                        uPPToKeep.Add(new UserPermissionPrivilege(primaryDBUser.Id, rolePermission));
                    }
                }
            }

            return uPPToKeep;
        }
        #endregion
    }
}
