/*
 * Checks a structure's model out of its server folder into a local folder and back in again, along
 * with the attachment folders of its structure, order transaction and project. The public Can*
 * methods read the entity lock on the order transaction and the structure's flags to decide
 * whether an action may be offered. CheckOut, CheckIn and ForceCheckIn take or drop checkout locks
 * through LockHelper and stage an audit entry through AuditManager and the wrapper. They copy
 * files on a Task shown in a progress dialog, and publish ModelCheckOutEvent so the project tree
 * indicator follows the lock. Linked structures in other order transactions get checkout and edit
 * locks on checkout and lose them on check-in. A lock file written beside each model file marks
 * the models of the order transaction as in use. The AuditManager and
 * AuditRemoteUserServiceWrapper properties must be set before any check-in or check-out, because
 * the audit step dereferences both.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Diagnostics;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Events;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using FusionResource = LormeNix.Fusion.Resources.Resource;
using LinkedStructureInformation = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.LinkedStructureInformation;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Holds no per-call state beyond the injected collaborators and the two audit members, which
    /// the caller assigns after construction through the public properties.
    /// </summary>
    public class RemoteUserService
    {
        private readonly FilepathService _filepathService;
        private readonly ManagementUserSettings _managementUserSettings;
        private readonly ExternalProgramsService _externalProgramsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ICommonDialogService _commonDialogService;
        private readonly MinimalStructureService _structureService;
        /// <summary>
        /// File filter for the open-file dialog in CheckIn, so the user can pick a replacement
        /// model file only among .mmdl files.
        /// </summary>
        private const string _mmdlFilter = "LormeNix Model (*.mmdl;)|*.mmdl;";
        /// <summary>
        /// Milliseconds slept before the copy work. In CheckOutSaveTask the sleep runs inside the
        /// task body; in CheckInSaveTask it runs on the calling thread before the task is built.
        /// </summary>
        private const int _timeToDelayDialogBox = 200;
        /// <summary>
        /// Supplies CurrentPropertyContext and Auditor to PerformManualAuditResult. If it is null
        /// when AuditLogging runs, that call throws.
        /// </summary>
        private AuditManager _auditManager;
        /// <summary>
        /// Object whose CheckOut, CheckIn or ForceCheckIn string property is set by reflection in
        /// AuditLogging, so the audit context sees a changed value and produces a history record.
        /// </summary>
        private StructureWrapper _auditRemoteUserServiceWrapper;
        #region constructor

        /// <summary>
        /// Only stores the collaborators; the audit manager and wrapper are left unset until the
        /// matching properties are assigned.
        /// </summary>
        public RemoteUserService(FilepathService filepathService, ManagementUserSettings managementUserSettings, ExternalProgramsService externalProgramsService,
                                 IEventAggregator eventAggregator, ICommonDialogService commonDialogService, MinimalStructureService structureService)
        {
            _filepathService = filepathService;
            _managementUserSettings = managementUserSettings;
            _externalProgramsService = externalProgramsService;
            _eventAggregator = eventAggregator;
            _commonDialogService = commonDialogService;
            _structureService = structureService;
        }

        public AuditManager AuditManager
        {
            set { _auditManager = value; }
            get { return _auditManager; }
        }

        public StructureWrapper AuditRemoteUserServiceWrapper
        {
            set { _auditRemoteUserServiceWrapper = value; }
            get { return _auditRemoteUserServiceWrapper; }
        }

        #endregion

        /// <summary>
        /// Returns false at once for linked, archived or purged structures. Otherwise it needs a
        /// lock on the structure's order transaction for this shell that is a checkout lock owned
        /// by the current user, and the structure manager must also report this structure as
        /// checked out. A null structure throws.
        /// </summary>
        public bool CanCheckIn(Structure structure, Guid shellId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            if (structure.IsLinked || structure.IsArchived || structure.IsPurged)
                return false;

            EntityLock entityLock = GetCheckOutLock(structure.TransactionsId, shellId);
            return (entityLock != null && entityLock.IsCheckoutLock && entityLock.IsLockOwnerCurrentUser &&
                    ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureCheckedOut(structure, true));
        }

        /// <summary>
        /// Checkout is allowed when no lock exists on the order transaction, or when the only lock
        /// is the current user's own edit lock with neither the checkout nor the export flag set.
        /// Any lock held by another user blocks it. So does any checkout or export lock. The lock
        /// is keyed by TransactionsId, so the test covers the whole order transaction and not just
        /// this structure.
        /// </summary>
        public bool CanCheckOut(Structure structure, Guid shellId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            if (structure.IsLinked || structure.IsArchived || structure.IsPurged)
                return false;

            EntityLock entityLock = GetCheckOutLock(structure.TransactionsId, shellId);
            return (entityLock == null ||
                    (entityLock.IsEditLock && !entityLock.IsCheckoutLock && !entityLock.IsExportLock && entityLock.IsLockOwnerCurrentUser));
        }

        /// <summary>
        /// Looks up the lock cached for this shell first. With isForceCheckIn set, a lock flagged
        /// LockResult.FailToGetLock is fetched again so that a lock held by another user is current before
        /// it is removed.
        /// </summary>
        private EntityLock GetCheckOutLock(Guid transactionsId, Guid shellId, bool isForceCheckIn = false)
        {
            EntityLock entityLock = LockHelper.FindEntityLock(transactionsId, shellId.ToString());

            // Refresh the entityLock if the lock is currently held by the user
            // And also refresh the lock if force checkin is being done, and the lock is checked out by another user (indicated by LockResult.FailToGetLock flag)
            if (entityLock == null || (isForceCheckIn && entityLock.LockResult.HasFlag(LockResult.FailToGetLock)))
            {
                entityLock = LockHelper.GetEntityLock(new List<Guid>() { transactionsId });
            }
            return entityLock;
        }

        /// <summary>
        /// Needs an owning order transaction and exactly one unlinked structure in it that is
        /// checked out. The lock is then fetched from the lock store rather than the shell cache.
        /// It must be a checkout or export lock, and either owned by the current user or the user
        /// must hold the force check-in permission. A missing order transaction, no matching
        /// structure or a missing lock all return false.
        /// </summary>
        public bool CanForceCheckIn(Structure structure, Guid? facilityId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            OrderTransaction orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            if (orderTransaction == null)
            {
                return false;
            }
            StructureManagerBC strMbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            //return true if there is an unlinked structure that's checked out
            if (orderTransaction.Structures.SingleOrDefault((str => !str.IsLinked && strMbc.IsStructureCheckedOut(str, true))) == null)
            {
                return false;
            }

            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid>() { structure.TransactionsId });
            if (entityLock != null && (entityLock.IsCheckoutLock || entityLock.IsExportLock))
            {
                return entityLock.IsLockOwnerCurrentUser || IsForceCheckinUser(facilityId); //restricted to (non-elevated) users with force checkin permission
            }
            return false;
        }

        /// <summary>
        /// Same rules as the Structure overload, but the lock is looked up by transaction.Id
        /// directly instead of through a structure's TransactionsId.
        /// </summary>
        public bool CanForceCheckIn(OrderTransaction transaction, Guid? facilityId)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }

            StructureManagerBC strMbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            //return true if there is an unlinked structure that's checked out
            if (transaction.Structures.SingleOrDefault((str => !str.IsLinked && strMbc.IsStructureCheckedOut(str, true))) == null)
            {
                return false;
            }

            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid>() { transaction.Id });
            if (entityLock != null && (entityLock.IsCheckoutLock || entityLock.IsExportLock))
            {
                return entityLock.IsLockOwnerCurrentUser || IsForceCheckinUser(facilityId); //restricted to (non-elevated) users with force checkin permission
            }
            return false;
        }

        /// <summary>
        /// True only when the current user's privilege for the ForceCheckIn permission in the given
        /// facility includes the Execute flag; facilityId is passed through as is, including null.
        /// </summary>
        private bool IsForceCheckinUser(Guid? facilityId)
        {
            return SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.ForceCheckIn, facilityId).HasFlag(Privilege.Execute);
        }

        /// <summary>
        /// The structure must not be a link orphan, its model must be unlocked, and no linked order
        /// transaction may be locked by another user. If the server model file is missing, the user
        /// chooses between opening the structure in the external program and downloading anyway.
        /// For a download, the method resolves a local root, stages the audit and creates the local
        /// folders. It then takes the checkout lock, copies the files on the progress task, and
        /// locks linked order transactions and model files.
        /// </summary>
        public async Task CheckOut(Structure structure, Guid shellId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            // Any link status other than LinkOrphan continues; LinkOrphan falls to the error at
            // the end. The cast to long throws if DatabaseId has no value.
            if (ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructuresLinkStatusByStructureID((long)structure.DatabaseId) != StructureLinkStatus.LinkOrphan)
            {
                // Check if the source structure or another linked structure that shares the same model and job number, is locked before downloading the model
                DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                IList<BrokenRule> modelLockStatus = _structureService.GetModelLockStatus(modelPath.FilePath, structure.JobNumber, false);
                // Any broken rule from the model lock check ends the checkout after the errors are
                // shown.
                if (modelLockStatus.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.CheckOutStructure_CheckOutProblemMessage, modelLockStatus);
                    return;
                }
                // Check if there are any structures that are checked out in the linking OTs
                if (!CheckLinkedStructuresLockStatus(structure, shellId))
                {
                    return;
                }

                bool validModelPath = false;
                // A missing model file prompts Yes/No/Cancel. Cancel aborts, and Yes sets
                // validModelPath so the structure is opened in the external program instead of
                // downloaded. No leaves it false and continues to the download branch, which is
                // also taken whenever the file exists.
                if (!FileSystemLogger.File.Exists(modelPath.FilePath, "CheckOut"))
                {
                    switch (MessageBoxEx.ShowQuestionMessage(FusionResource.RemoteUser_CreateModelQuestion, MessageBoxEx.MessageBoxExButton.YesNoCancel))
                    {
                        case MessageBoxEx.ResultValue.Cancel:
                            return;
                        case MessageBoxEx.ResultValue.Yes:
                            validModelPath = true;
                            break;
                    }
                }

                if (validModelPath)
                {
                    _externalProgramsService.OpenStructure(structure);
                }
                else
                {
                    OrderTransaction transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
                    Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(transaction.ProjectId, transaction.ProjectDbId);

                    // The facility's local root is preferred. When it is empty, a folder browser
                    // seeded with the last used path is shown, and a cancelled dialog leaves the
                    // root empty so the method ends without a message.
                    string localRootFolder = project.Facility.LocalRootPath;
                    if (string.IsNullOrEmpty(localRootFolder))
                    {
                        //if local root directory no specified by existing users, provide option for user to select local root directory
                        var directoryBrowser = new DirectoryBrowser();
                        directoryBrowser.RootFolder = _managementUserSettings.LastStructureRootCheckoutPath;
                        if (directoryBrowser.ShowDialog() == DialogResult.OK)
                        {
                            localRootFolder = directoryBrowser.SelectedPath;
                        }
                    }

                    if (!string.IsNullOrEmpty(localRootFolder))
                    {
                        //stage the structure
                        if (AuditLogging(project, transaction, structure, Resource.Project_CheckOutPropertyName, _auditRemoteUserServiceWrapper,
                                         x => x.CheckOut) != null)
                        {
                            // For example, root D:\Work and model relative path P1\OT2\S3 give
                            // D:\Work\P1\OT2\S3. CheckIn later stores this path in the lock and
                            // removes the relative part again to find the root.
                            string checkoutPath = Path.Combine(localRootFolder, modelPath.RelativePath);

                            // ### Special Workflow ###
                            // Remote user often OT's (or transfers) a structure from user to user
                            // It's valid to create a local copy of the structure if it already exists
                            // as writing conflicts are prevented by our checkout..
                            //
                            // Confirm the copy with the user before proceeding
                            if (FileSystemLogger.Directory.Exists(checkoutPath, "CheckOut"))
                            {
                                var answer = MessageBoxEx.ShowQuestionMessage(FusionResource.RemoteUser_OverwriteCheckoutLocation, MessageBoxEx.MessageBoxExButton.YesNo);
                                if (answer == MessageBoxEx.ResultValue.No)
                                    return;
                            }

                            string strAttachmentPath;
                            string otAttachmentPath;
                            string projectAttachmentPath;
                            bool downloadStructureAttachment;
                            bool downloadTransactionAttachment;
                            bool downloadProjectAttachment;
                            // Builds the local attachment folders under the same root and decides
                            // from the facility's RemoteDesignerDownloads flags which of them are
                            // copied.
                            SetAttachmentProperties(structure, localRootFolder, out strAttachmentPath, out otAttachmentPath, out projectAttachmentPath, out downloadStructureAttachment, out downloadTransactionAttachment, out downloadProjectAttachment);

                            BrokenRule brokenRule;
                            // The checkout folder and each enabled attachment folder are created
                            // in turn. The first failure leaves its rule in brokenRule and drops
                            // through to the error message after the nested blocks.
                            if (_filepathService.TryCreateDirectory(checkoutPath, out brokenRule))
                            {
                                if (!downloadStructureAttachment || _filepathService.TryCreateDirectory(strAttachmentPath, out brokenRule))
                                {
                                    if (!downloadTransactionAttachment || _filepathService.TryCreateDirectory(otAttachmentPath, out brokenRule))
                                    {
                                        if (!downloadProjectAttachment || _filepathService.TryCreateDirectory(projectAttachmentPath, out brokenRule))
                                        {
                                            string lockedEntityName = string.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName,
                                                                                    Resource.ReferencePropertyName,
                                                                                    transaction.Reference);
                                            // The checkout lock is taken on the order transaction,
                                            // not the structure, and records the local path and a
                                            // display name such as the type, reference label and
                                            // reference. CheckIn reads LockCheckoutPath back from
                                            // this lock.
                                            EntityLock entityLock = LockHelper.GetCheckoutLockOnEntity(structure.TransactionsId,
                                                                                                       shellId.ToString(),
                                                                                                       typeof(OrderTransaction),
                                                                                                       checkoutPath,
                                                                                                       lockedEntityName);

                                            // If the lock is not granted as a checkout lock,
                                            // nothing is copied and the method returns without a
                                            // message.
                                            if (entityLock.IsCheckoutLock)
                                            {
                                                // The task is built unstarted by CheckOutSaveTask
                                                // and handed to the progress dialog before it is
                                                // awaited here.
                                                var task = CheckOutSaveTask(structure, transaction, project, downloadStructureAttachment, downloadTransactionAttachment, downloadProjectAttachment, strAttachmentPath, otAttachmentPath, projectAttachmentPath, localRootFolder, modelPath);
                                                _commonDialogService.ShowProgressDialog(task, FusionResource.RemoteUser_CheckOutProgressWindowTitle, FusionResource.RemoteUser_CheckOutProgressStatusText, 0);

                                                List<BrokenRule> result = await task;
                                                // Only the first broken rule is shown, and the
                                                // method returns before the settings, linked locks,
                                                // file locks and event below, with the checkout lock
                                                // left in place.
                                                if (result.Any())
                                                {
                                                    _commonDialogService.ShowErrorMessage(result.First().ErrorMessage);
                                                    return;
                                                }

                                                //save to settings to use as suggested path next time
                                                _managementUserSettings.LastStructureRootCheckoutPath = localRootFolder;

                                                // Runs only after the copy succeeded; linked order
                                                // transactions get the same checkout path in their
                                                // locks.
                                                LockLinkedStructures(structure, shellId, checkoutPath);

                                                LockAllModelFilesInOT(structure);

                                                _eventAggregator.GetEvent<ModelCheckOutEvent>()
                                                                .Publish(
                                                                    new ModelCheckOutEventArgs(true, structure.ModelId.Value)); //indicator on project tree
                                            }
                                            return;
                                        }
                                    }
                                }
                            }
                            // Reached only when one of the directory creations failed, so
                            // brokenRule holds that failure.
                            _commonDialogService.ShowErrorMessage(brokenRule.ErrorMessage);
                        }
                    }
                }
            }
            else
            {
                _commonDialogService.ShowErrorMessage(FusionResource.RemoteUser_ModelLinkedCheckOutError);
            }
        }

        /// <summary>
        /// Resolves the structure's order transaction and its parent project, then delegates to the
        /// full overload.
        /// </summary>
        private IEnumerable<HistoryRecord> AuditLogging<T>(Structure structure, string propertyValue, T target, Expression<Func<T, string>> auditWrapperProperty)
        {
            OrderTransactionManagerBC otManagerBC = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            var project = otManagerBC.GetParent(orderTransaction) as Project;
            return AuditLogging(project, orderTransaction, structure, propertyValue, target, auditWrapperProperty);
        }

        /// <summary>
        /// Returns null when the audit fails. It returns an empty sequence when the audit succeeds
        /// without a record, and a one-element list when a record was made; that record is also
        /// saved against the structure through CommonService.Update. Callers treat only null as
        /// failure.
        /// </summary>
        private IEnumerable<HistoryRecord> AuditLogging<T>(Project project, OrderTransaction orderTransaction, Structure structure, string propertyValue, T target, Expression<Func<T, string>> auditWrapperProperty)
        {
            // The lambda body must be a plain member access such as x => x.CheckIn; any other
            // expression makes this cast throw.
            PropertyInfo auditWrapperPropertyInfo = ((MemberExpression)auditWrapperProperty.Body).Member as PropertyInfo;
            // The audit label joins the two references with a dash, for example order transaction
            // 1001 and structure A give 1001-A.
            _auditRemoteUserServiceWrapper.SetAuditTrackingInfo(structure, structure.DatabaseId, string.Format("{0}-{1}", orderTransaction.Reference, structure.Reference), project.FacilityId);
            // Assigning the property value on the wrapper is the change the audit context picks up
            // in PerformManualAuditResult.
            auditWrapperPropertyInfo.SetValue(target, propertyValue, null);
            IEnumerable<HistoryRecord> stagedStructure;
            AuditResult result = PerformManualAuditResult(_auditManager);
            if (result.IsSuccess)
            {
                // History records are cleared only after a successful audit; on failure they are
                // left as they are.
                _auditManager.ClearHistoryRecords();
                if (result.Record != null)
                {
                    List<HistoryRecord> records = new List<HistoryRecord>();
                    records.Add(result.Record);
                    new CommonService().Update(structure, records);
                    stagedStructure = records;
                }
                else
                {
                    stagedStructure = Enumerable.Empty<HistoryRecord>();
                }
            }
            else
            {
                stagedStructure = null;
            }
            return stagedStructure;
        }

        /// <summary>
        /// Returns AuditResult.None without auditing when the manager has no current property
        /// context. Otherwise it refreshes the context's current value and asks the auditor for a
        /// result with change indication and audit-status update enabled.
        /// </summary>
        private AuditResult PerformManualAuditResult(AuditManager auditManager)
        {
            IPropertyAuditContext context = auditManager.CurrentPropertyContext;
            if (context == null)
            {
                return AuditResult.None;
            }

            context.UpdateCurrentValue();
            return auditManager.Auditor.AuditPropertyChanged(context, indicateChanged: true, changeAuditStatus: true, servicePropertyChanged: false);
        }

        /// <summary>
        /// Copies the server model folder into the local checkout folder with overwrite, then each
        /// attachment folder whose flag is set. The first exception stops the remaining copies and
        /// becomes a single broken rule carrying the exception message. An empty list means every
        /// copy finished.
        /// </summary>
        private Task<List<BrokenRule>> CheckOutSaveTask(Structure structure, OrderTransaction orderTransaction, Project project,
                                                        bool downloadStructureAttachment, bool downloadTransactionAttachment, bool downloadProjectAttachment,
                                                        string strAttachmentPath, string otAttachmentPath, string projectAttachmentPath, string localRootFolder, DirectoryPath modelPath)
        {
            return new Task<List<BrokenRule>>(() =>
            {
                Thread.Sleep(_timeToDelayDialogBox);

                try
                {
                    string copyToPath = Path.Combine(localRootFolder, modelPath.RelativePath);

                    //copy files in model directory to checkout directory
                    FileHelper.CopyFilesInDirectory(modelPath.FullPath, copyToPath, true);

                    //copy structure attachment
                    if (downloadStructureAttachment)
                    {
                        FileHelper.CopyFilesInDirectory(structure.AttachmentPath.FullPath, strAttachmentPath, true);
                    }

                    //copy transaction attachment
                    if (downloadTransactionAttachment)
                    {
                        FileHelper.CopyFilesInDirectory(orderTransaction.AttachmentPath.FullPath, otAttachmentPath, true);
                    }

                    //copy project attachment
                    if (downloadProjectAttachment)
                    {
                        FileHelper.CopyFilesInDirectory(project.AttachmentPath.FullPath, projectAttachmentPath, true);
                    }
                }
                catch (Exception e)
                {
                    return new List<BrokenRule>() { new BrokenRule(e.Message) };
                }

                return new List<BrokenRule>();
            });
        }

        /// <summary>
        /// Uses the cached checkout lock to find the local folder and stages the audit. It removes
        /// the checkout lock, makes sure the model file is present locally, and then runs
        /// CheckInSaveTask. On success, file and linked locks are released and the tree indicator
        /// is cleared. On a failed copy or a missing model file, the checkout lock is taken again
        /// so the structure stays checked out.
        /// </summary>
        public async Task CheckIn(Structure structure, Guid shellId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            EntityLock entityLock = GetCheckOutLock(structure.TransactionsId, shellId);
            // A checkout lock whose recorded local folder no longer exists stops the check-in
            // before any audit or lock change.
            if (entityLock != null && entityLock.IsCheckoutLock && !FileSystemLogger.Directory.Exists(entityLock.LockCheckoutPath, "CheckIn"))
            {
                MessageBoxEx.ShowErrorMessage(Resource.CheckOutStructure_CheckInErrorMessage);
                return;
            }

            // The reference is looked up now so the lock name can be rebuilt if the checkout lock
            // has to be reapplied below.
            var orderTransactionNumber = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().GetOTReference(structure.TransactionsId, structure.TransactionsDbId);
            string lockedEntityName = string.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, orderTransactionNumber);

            //stage the checked out structure
            if (AuditLogging(structure, Resource.Project_CheckInPropertyName, _auditRemoteUserServiceWrapper, x => x.CheckIn) != null)
            {
                // Without a lock for this shell nothing happens after the audit step.
                if (entityLock != null)
                {
                    string checkoutPath = entityLock.LockCheckoutPath;

                    //remove the lock, so lastupdated props in model is updated before copy
                    LockHelper.RemoveCheckoutLock(entityLock);
                    
                    // Relies on RemoveCheckoutLock clearing IsCheckoutLock on the same object; if
                    // the flag is still set, the method ends without copying anything.
                    if (!entityLock.IsCheckoutLock) //check for success of removing entityLock
                    {
                        bool modelFileExists = false;
                        DirectoryPath modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                        var fileName = Path.GetFileName(modelPath.FilePath);
                        // The local copy must carry the server model's file name directly inside
                        // the checkout folder.
                        modelFileExists = FileSystemLogger.File.Exists(Path.Combine(checkoutPath, fileName), "CheckIn");

                        if (!modelFileExists)
                        {
                            string fileSelected = null;
                            // On Yes the user picks an .mmdl file, which is copied in under the
                            // expected name. The existence check is repeated so a cancelled or
                            // empty selection still leaves modelFileExists false.
                            if (MessageBoxEx.ShowInformationMessage(
                                string.Format(FusionResource.RemoteUser_ModelFileNotFound, fileName, checkoutPath),
                                MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
                            {
                                var isSelectCheckInModelFileSuccessful = _commonDialogService.ShowOpenFileDialog(_mmdlFilter, out fileSelected, checkoutPath, null, null);
                                if (isSelectCheckInModelFileSuccessful.HasValue && isSelectCheckInModelFileSuccessful.Value && !String.IsNullOrWhiteSpace(fileSelected))
                                {
                                    FileInfo fileInfo = new FileInfo(fileSelected);
                                    fileInfo.CopyTo(Path.Combine(checkoutPath, Path.GetFileName(fileName)));
                                    modelFileExists = FileSystemLogger.File.Exists(Path.Combine(checkoutPath, fileName), "CheckIn");
                                }
                            }
                        }

                        if (modelFileExists)
                        {
                            // Removing the relative model path gives the local root, for example
                            // D:\Work\P1\OT2\S3 minus P1\OT2\S3 leaves D:\Work\. String.Replace
                            // removes every occurrence of the relative path, not just the trailing
                            // one.
                            string localRoot = checkoutPath.Replace(modelPath.RelativePath, string.Empty);

                            string strAttachmentPath;
                            string otAttachmentPath;
                            string projectAttachmentPath;
                            bool restoreStructureAttachment;
                            bool restoreTransactionAttachment;
                            bool restoreProjectAttachment;
                            // The same facility flags that chose which attachments were downloaded
                            // now choose which are copied back.
                            SetAttachmentProperties(structure, localRoot, out strAttachmentPath, out otAttachmentPath, out projectAttachmentPath, out restoreStructureAttachment, out restoreTransactionAttachment, out restoreProjectAttachment);

                            var task = CheckInSaveTask(structure, restoreStructureAttachment, restoreTransactionAttachment, restoreProjectAttachment, strAttachmentPath, otAttachmentPath, projectAttachmentPath, checkoutPath);
                            _commonDialogService.ShowProgressDialog(task, FusionResource.RemoteUser_CheckInProgressWindowTitle, FusionResource.RemoteUser_CheckInProgressStatusText, 0);

                            // A false result means CheckInSaveTask already showed its errors. The
                            // checkout lock is taken again and the checked-out indicator
                            // republished, so the local files stay the working copy.
                            if (!await task)
                            {
                                //reapply checkoutlock to refresh lastupdated property
                                LockHelper.GetCheckoutLockOnEntity(structure.TransactionsId, shellId.ToString(), typeof(OrderTransaction), checkoutPath, lockedEntityName);
                                _eventAggregator.GetEvent<ModelCheckOutEvent>().Publish(new ModelCheckOutEventArgs(true, structure.ModelId.Value));
                                return;
                            }

                            // Clears the lock files in the server attachment and model folders and
                            // the read-only flags inside the model folder.
                            UnlockAllFilesInStructure(structure);

                            //remove locks
                            UnlockAllModelFilesInOT(structure);
                            // Passes false so linked locks come from the shell cache without
                            // forcing a refresh.
                            UnlockLinkedStructures(structure, shellId, false);

                            _eventAggregator.GetEvent<ModelCheckOutEvent>().Publish(new ModelCheckOutEventArgs(false, structure.ModelId.Value)); //remove indicator on project tree
                            // Announces the model as saved with an empty id array and the current
                            // local time.
                            _eventAggregator.GetEvent<NotifyProjectControllersOfModelSavedEvent>().Publish(new NotifyProjectControllersOfModelSavedEventArgs(structure.ModelId.Value, new long[0], DateTime.Now));
                        }
                        else
                        {
                            //reapply checkoutlock to refresh lastupdated property
                            LockHelper.GetCheckoutLockOnEntity(structure.TransactionsId, shellId.ToString(), typeof(OrderTransaction), checkoutPath, lockedEntityName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The returned task runs four stages, each only if no earlier stage added a broken rule.
        /// It zips the current server model folder into an archive folder beside it, then moves
        /// back the structure, order transaction and project attachments. The local model folder is
        /// moved last. Errors are shown from inside the task and give false.
        /// </summary>
        private Task<bool> CheckInSaveTask(Structure structure, bool restoreStructureAttachment, bool restoreTransactionAttachment, bool restoreProjectAttachment, string strAttachmentPath, string otAttachmentPath, string projectAttachmentPath, string checkoutPath)
        {
            Thread.Sleep(_timeToDelayDialogBox);
            return new Task<bool>(() =>
            {
                var brokenRules = new List<BrokenRule>();
                OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
                Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);

                // destPath is the server model folder; the archive folder is created in its
                // parent, as a sibling of that model folder.
                string destPath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FullPath;

                string parentPath = new DirectoryInfo(destPath).Parent.FullName;
                string archiveFolderPath = Path.Combine(parentPath, Resource.ImportModel_ModelArchive);
                try
                {
                    if (!FileSystemLogger.Directory.Exists(archiveFolderPath, "CheckInSaveTask"))
                        FileSystemLogger.Directory.CreateDirectory(archiveFolderPath, "CheckInSaveTask");
                }
                catch (Exception ex)
                {
                    brokenRules.Add(new FilePathBrokenRule(archiveFolderPath, ex));
                }

                //create zip file in local archive folder
                if (!brokenRules.Any())
                {
                    // The zip name is the day in MMddyyyy form plus the export extension. A
                    // same-day zip is deleted first, so a second check-in on one day replaces the
                    // earlier archive.
                    string zipFileName = DateTime.Now.ToString("MMddyyyy") + Resource.ImportExport_ExportFileZipExtension;
                    string zipFilePath = Path.Combine(archiveFolderPath, zipFileName);
                    try
                    {
                        if (FileSystemLogger.File.Exists(zipFilePath, "CheckInSaveTask"))
                        {
                            FileSystemLogger.File.SetAttributes(zipFilePath, FileAttributes.Normal, "CheckInSaveTask");
                            FileSystemLogger.File.Delete(zipFilePath, "CheckInSaveTask");
                        }

                        BrokenRule brkRule;
                        // The zip is made before any file is moved, so it holds the server model
                        // folder as it was before this check-in.
                        if (!CreateExportZipFile(destPath, zipFilePath, out brkRule))
                            brokenRules.Add(brkRule);
                    }
                    catch (Exception ex)
                    {
                        brokenRules.Add(new FilePathBrokenRule(zipFilePath, ex));
                    }
                }

                //copy other files to server locations
                if (!brokenRules.Any() && restoreStructureAttachment)
                {
                    MoveAllFilesInDirectory(strAttachmentPath, structure.AttachmentPath.FullPath, brokenRules);
                }

                if (!brokenRules.Any() && restoreTransactionAttachment)
                {
                    MoveAllFilesInDirectory(otAttachmentPath, orderTransaction.AttachmentPath.FullPath, brokenRules);
                }

                if (!brokenRules.Any() && restoreProjectAttachment)
                {
                    MoveAllFilesInDirectory(projectAttachmentPath, project.AttachmentPath.FullPath, brokenRules);
                }

                // The model folder goes last, so a failed attachment move leaves the server model
                // files unchanged.
                if (!brokenRules.Any())
                {
                    MoveAllFilesInDirectory(checkoutPath, destPath, brokenRules);
                }

                if (brokenRules.Any())
                {
                    MessageBoxEx.ShowErrorMessages(FusionResource.RemoteUser_CheckInError, brokenRules,
                                                   MessageBoxEx.MessageBoxExButton.OK);
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// Moves by copying with overwrite, checking the result by hash and then deleting the
        /// source. A missing source is skipped without a rule. A copy exception is recorded, but
        /// the hash comparison still runs.
        /// </summary>
        private void MoveAllFilesInDirectory(string sourcePath, string destPath, List<BrokenRule> brokenRules)
        {
            if (!FileSystemLogger.Directory.Exists(sourcePath, "MoveAllFilesInDirectory"))
            {
                return;
            }

            try
            {
                FileHelper.CopyFilesInDirectory(sourcePath, destPath, true);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new FilePathBrokenRule(sourcePath + " or " + destPath, ex));
            }

            // The returned list holds the files the hash comparison reports; an empty list
            // together with no broken rules is the only case that deletes the source folder.
            List<FileInfo> filesList = _filepathService.CompareFoldersHash(sourcePath, destPath, brokenRules, true);

            if (filesList.Count == 0 && !brokenRules.Any())
            {
                try
                {
                    FileHelper.DeleteDirectory(sourcePath);
                }
                catch (Exception ex)
                {
                    string errorMessage = string.Format(FusionResource.RemoteUser_CheckInDeleteError, sourcePath, ex.Message);
                    // A failed delete is added as a message rule after the files are already in
                    // place at the destination; callers still treat it as a failure because the
                    // list is no longer empty.
                    brokenRules.Add(new BrokenRule(errorMessage) { IsMessage = true });
                }
            }
            else
            {
                var listFilesString = string.Empty;
                // Lists each reported file on its own line. When nothing is listed but rules
                // already exist, no extra rule is added and the source is kept.
                foreach (FileInfo fi in filesList)
                {
                    listFilesString += String.Format("{0} \n", fi.FullName);
                }

                if (listFilesString != string.Empty)
                {
                    string errorMessage = string.Format(FusionResource.RemoteUser_CheckInCopyError, sourcePath, listFilesString);
                    brokenRules.Add(new BrokenRule(errorMessage) { IsMessage = true });
                }
            }
        }

        /// <summary>
        /// Works on the order transaction's single unlinked checked-out structure, which may differ
        /// from the structure passed in, and passes null when there is none. Its attachment and
        /// model folders are unlocked, and all model files of the order transaction lose their lock
        /// files. Linked locks are released for the passed structure with forced refresh.
        /// </summary>
        public void ForceCheckIn(Structure structure, Guid shellId)
        {
            if (structure == null)
            {
                throw new ArgumentNullException("structure");
            }

            OrderTransaction orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            StructureManagerBC strMbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            //obtain checked out structure
            Structure checkedOutStructure = orderTransaction.Structures.SingleOrDefault((str => !str.IsLinked && strMbc.IsStructureCheckedOut(str, true)));

            if (ForceCheckIn(checkedOutStructure, structure.TransactionsId, shellId))
            {
                if (checkedOutStructure != null)
                {
                    UnlockAllFilesInStructure(checkedOutStructure);
                }
                UnlockAllModelFilesInOT(structure);
                UnlockLinkedStructures(structure, shellId, true);
            }
        }

        /// <summary>
        /// Keys the lock by transaction.Id. Linked locks are released only when a checked-out
        /// structure was found, and they are released for that structure.
        /// </summary>
        public void ForceCheckIn(OrderTransaction transaction, Guid shellId)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException("transaction");
            }

            StructureManagerBC strMbc = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            //obtain checked out structure
            Structure checkedOutStructure = transaction.Structures.SingleOrDefault((str => !str.IsLinked && strMbc.IsStructureCheckedOut(str, true)));

            if (ForceCheckIn(checkedOutStructure, transaction.Id, shellId))
            {
                if (checkedOutStructure != null)
                {
                    UnlockAllFilesInStructure(checkedOutStructure);
                    UnlockLinkedStructures(checkedOutStructure, shellId, true);
                }
                UnlockAllModelFilesInOT(transaction);
            }
        }

        /// <summary>
        /// Fetches the lock with a forced refresh, so a lock another user holds is current. It
        /// proceeds only for a checkout lock, after the audit succeeds or is skipped. It removes
        /// the lock, deletes the local checkout folder and any downloaded attachment folders,
        /// clears the tree indicators and finally drops an export lock if one is set.
        /// </summary>
        private bool ForceCheckIn(Structure structure, Guid transactionsId, Guid shellId)
        {
            bool success = false;
            EntityLock entityLock = GetCheckOutLock(transactionsId, shellId, true);
            if (entityLock != null && entityLock.IsCheckoutLock)
            {
                string checkoutPath = entityLock.LockCheckoutPath;

                // The audit runs against the checked-out structure and is skipped when it is null.
                if (structure == null || AuditLogging(structure, Resource.Project_ForceCheckInPropertyName, _auditRemoteUserServiceWrapper, x => x.ForceCheckIn) != null)
                {
                    // The lock is removed before any deletion, so a failed deletion cannot keep
                    // the structure checked out.
                    LockHelper.RemoveCheckoutLock(entityLock);
                    try
                    {
                        FileHelper.DeleteDirectory(checkoutPath);
                        if (structure != null)
                        {
                            //delete attachments
                            DirectoryPath datafiles = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                            // Derives the local root the same way CheckIn does, by removing the
                            // model's relative path from the recorded checkout path.
                            string localRoot = checkoutPath.Replace(datafiles.RelativePath, string.Empty);

                            string strAttachmentPath;
                            string otAttachmentPath;
                            string projectAttachmentPath;
                            bool restoreStructureAttachment;
                            bool restoreTransactionAttachment;
                            bool restoreProjectAttachment;
                            SetAttachmentProperties(structure, localRoot, out strAttachmentPath, out otAttachmentPath, out projectAttachmentPath, out restoreStructureAttachment, out restoreTransactionAttachment, out restoreProjectAttachment);

                            if (restoreStructureAttachment)
                            {
                                FileHelper.DeleteDirectory(strAttachmentPath);
                            }

                            if (restoreTransactionAttachment)
                            {
                                FileHelper.DeleteDirectory(otAttachmentPath);
                            }

                            if (restoreProjectAttachment)
                            {
                                FileHelper.DeleteDirectory(projectAttachmentPath);
                            }
                        }
                    }
                    catch
                    { }

                    success = true;

                    ForceClearCheckOutIndicators(transactionsId);
                }
            }

            // success is only set inside the branch where entityLock was non-null, so this
            // dereference cannot meet a null lock.
            if (success && entityLock.IsExportLock)
            {
                LockHelper.RemoveExportLock(entityLock);
            }

            return success;
        }

        /// <summary>
        /// Every structure in the owning order transaction that has a model gets a lock file, not
        /// only the one passed in.
        /// </summary>
        public void LockAllModelFilesInOT(Structure structure)
        {
            // Lock all models in the OT
            OrderTransaction orderTransaction = StructureManagerBC.GetOrderTransaction(structure);

            LockModelFiles(orderTransaction.Structures);
        }

        public void LockAllModelFilesInOT(OrderTransaction transaction)
        {
            LockModelFiles(transaction.Structures);
        }

        public void UnlockAllModelFilesInOT(Structure structure)
        {
            OrderTransaction orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            UnlockModelFiles(orderTransaction.Structures);
        }

        public void UnlockAllModelFilesInOT(OrderTransaction transaction)
        {
            UnlockModelFiles(transaction.Structures);
        }

        /// <summary>
        /// ZipFile.CreateFromDirectory throws when the output file already exists, which is why
        /// CheckInSaveTask deletes a same-day zip first. Any exception becomes a message rule
        /// naming the output path, and the method returns false.
        /// </summary>
        public bool CreateExportZipFile(string folderName, string outputFilePath, out BrokenRule brokenRule)
        {
            brokenRule = null;
            try
            {
                ZipFile.CreateFromDirectory(folderName, outputFilePath);
                return true;
            }
            catch (Exception e)
            {
                string message = string.Format(Resource.ImportExport_CreateZipError, outputFilePath, e.Message);
                brokenRule = new BrokenRule(message) { IsMessage = true };
                return false;
            }
        }

        /// <summary>
        /// Structures without a model are skipped, so ModelId.Value is read only where HasModel is
        /// true.
        /// </summary>
        private void UnlockModelFiles(IEnumerable<Structure> structures)
        {
            foreach (Structure str in structures.Where((str => str.HasModel)))
            {
                string modelPath = ModelRetrievalAPI.GetModelPathByModelId(str.ModelId.Value).FilePath;
                UnlockModelFile(modelPath);
            }
        }

        private void LockModelFiles(IEnumerable<Structure> structures)
        {
            foreach (Structure str in structures.Where((str => str.HasModel)))
            {
                string modelPath =
                    ModelRetrievalAPI.GetModelPathByModelId(str.ModelId.Value).FilePath;
                LockModelFile(modelPath);
            }
        }

        /// <summary>
        /// Writes a lock file named after the model file plus the lock suffix, holding the user
        /// name and the time in the general short format. Nothing is written when the model file is
        /// missing, and an existing lock file is overwritten. Only UnauthorizedAccessException is
        /// ignored; other IO errors reach the caller.
        /// </summary>
        private void LockModelFile(string fileName)
        {
            try
            {
                if (FileSystemLogger.File.Exists(fileName, "LockModelFile"))
                {
                    using (var sw =
                        new StreamWriter(fileName +
                                         Resource.ImportModel_ModelFileLock))
                    {
                        sw.WriteLine(ApplicationModel.CurrentUser.UserName);
                        sw.WriteLine(DateTime.Now.ToString("g"));
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                //don't freak if there are two remote designers
            }
        }

        /// <summary>
        /// Attributes are reset to Normal before deleting, so a read-only lock file can still be
        /// removed.
        /// </summary>
        private void UnlockModelFile(string fileName)
        {
            var lockFileName =
                fileName +
                Resource.ImportModel_ModelFileLock;
            if (FileSystemLogger.File.Exists(lockFileName, "UnlockModelFile"))
            {
                FileSystemLogger.File.SetAttributes(lockFileName, FileAttributes.Normal, "UnlockModelFile");
                FileSystemLogger.File.Delete(lockFileName, "UnlockModelFile");
            }
        }

        /// <summary>
        /// The lock file sits inside the folder and takes the folder's own name, for example folder
        /// C:\Models\S3 gives C:\Models\S3\S3 followed by the lock suffix. A missing folder or file
        /// is ignored.
        /// </summary>
        private void UnlockDirectory(string dir)
        {
            if (FileSystemLogger.Directory.Exists(dir, "UnlockDirectory"))
            {
                var fileName = Path.Combine(dir,
                                            new DirectoryInfo(dir).Name +
                                             Resource.ImportModel_ModelFileLock);
                if (FileSystemLogger.File.Exists(fileName, "UnlockDirectory"))
                {
                    FileSystemLogger.File.SetAttributes(fileName, FileAttributes.Normal, "UnlockDirectory");
                    FileSystemLogger.File.Delete(fileName, "UnlockDirectory");
                }
            }
        }

        /// <summary>
        /// Clears only the ReadOnly bit on each file and keeps other attributes. It then recurses
        /// into every subfolder. Each level catches its own UnauthorizedAccessException, so a
        /// denied subfolder does not stop its siblings, but a denial at one level skips the rest of
        /// that level's files.
        /// </summary>
        private void UnlockFilesInDirectory(string path)
        {
            try
            {
                if (FileSystemLogger.Directory.Exists(path, "UnlockFilesInDirectory"))
                {
                    foreach (var fileInPath in FileSystemLogger.Directory.GetFiles(path, "UnlockFilesInDirectory"))
                    {
                        FileSystemLogger.File.SetAttributes(fileInPath, FileSystemLogger.File.GetAttributes(fileInPath, "UnlockFilesInDirectory") & ~FileAttributes.ReadOnly, "UnlockFilesInDirectory");
                    }
                    foreach (string fileInSubdirectory in FileSystemLogger.Directory.GetDirectories(path, "UnlockFilesInDirectory"))
                    {
                        UnlockFilesInDirectory(fileInSubdirectory);
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                //don't freak if someone else is accessing the directory
            }
        }

        /// <summary>
        /// Removes lock files from the project, order transaction and structure attachment folders
        /// and from the model folder; read-only flags are cleared recursively in the model folder
        /// only.
        /// </summary>
        private void UnlockAllFilesInStructure(Structure structure)
        {
            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);

            UnlockDirectory(project.AttachmentPath.FullPath);
            UnlockDirectory(orderTransaction.AttachmentPath.FullPath);
            UnlockDirectory(structure.AttachmentPath.FullPath);

            string modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value).FullPath;

            UnlockDirectory(modelPath);
            UnlockFilesInDirectory(modelPath);
        }

        /// <summary>
        /// Checks the order transaction of every linked structure (TransactionKey.Item2) and stops
        /// at the first one locked by someone else, showing that owner's login name. Locks held by
        /// the current user do not block.
        /// </summary>
        private bool CheckLinkedStructuresLockStatus(Structure structure, Guid shellId)
        {
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            var structures = structureManagerBC.GetStructuresLinksByStructureID((long)structure.DatabaseId);

            foreach (LinkedStructureInformation linkedStructureInfo in structures)
            {
                EntityLock otLock = GetCheckOutLock(linkedStructureInfo.TransactionKey.Item2, shellId);
                if (otLock != null && otLock.IsLocked && !otLock.IsLockOwnerCurrentUser)
                {
                    string message = string.Format(Resource.OTRef_IsLocked_Message,
                                                   linkedStructureInfo.OrderTransactionReferenceAndName, otLock.LockOwnerLoginName);
                    MessageBoxEx.ShowErrorMessages(Resource.CheckOutStructure_CheckOutProblemMessage,
                                                   new[] { message });
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each distinct linked order transaction is handled once. Transactions other than the
        /// structure's own get a checkout lock with the same local path, and every one, including
        /// its own, gets an edit lock. The warning lists every linked entry as
        /// project/transaction/structure, including entries that share a transaction.
        /// </summary>
        private void LockLinkedStructures(Structure structure, Guid shellId, string checkoutPath)
        {
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            var structures = structureManagerBC.GetStructuresLinksByStructureID((long)structure.DatabaseId);

            List<string> messages = new List<string>();
            List<Guid> lockedOTs = new List<Guid>();

            foreach (LinkedStructureInformation linkedStructreInfo in structures)
            {
                if (!lockedOTs.Contains(linkedStructreInfo.TransactionKey.Item2))
                {
                    lockedOTs.Add(linkedStructreInfo.TransactionKey.Item2);

                    string lockedEntityName = string.Format("{0} - {1} #{2}", Resource.OrderTransaction_TypeName, Resource.ReferencePropertyName, linkedStructreInfo.OrderTransactionReference);

                    if (structure.TransactionsId != linkedStructreInfo.TransactionKey.Item2)
                    {
                        LockHelper.GetCheckoutLockOnEntity(linkedStructreInfo.TransactionKey.Item2,
                                                           shellId.ToString(),
                                                           typeof(OrderTransaction),
                                                           checkoutPath,
                                                           lockedEntityName);
                    }

                    LockHelper.LockEntity(linkedStructreInfo.TransactionKey.Item2, shellId.ToString(), typeof(OrderTransaction), (int)LockTypes.Edit, lockedEntityName);
                }
                messages.Add(linkedStructreInfo.ProjectReferenceAndName + "/" + linkedStructreInfo.OrderTransactionReferenceAndName + "/" + linkedStructreInfo.StructureReferenceAndName);
            }

            if (messages.Any())
            {
                MessageBoxEx.ShowWarningMessages(Resource.CheckOutStructure_LockedStructuresMessage,
                                                 string.Empty, messages, MessageBoxEx.MessageBoxExButton.OK);
            }
        }

        /// <summary>
        /// Each distinct linked order transaction is visited once, with the lock refreshed when
        /// isForceCheckIn is set. Its checkout lock is removed only for transactions other than the
        /// structure's own, whose checkout lock the caller has already removed. Every lock found is
        /// then unlocked.
        /// </summary>
        private void UnlockLinkedStructures(Structure structure, Guid shellId, bool isForceCheckIn)
        {
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            var structures = structureManagerBC.GetStructuresLinksByStructureID((long)structure.DatabaseId);

            List<Guid> otIds = new List<Guid>();

            foreach (LinkedStructureInformation linkedStructreInfo in structures)
            {
                if (!otIds.Contains(linkedStructreInfo.TransactionKey.Item2))
                {
                    otIds.Add(linkedStructreInfo.TransactionKey.Item2);
                    EntityLock otLock = GetCheckOutLock(linkedStructreInfo.TransactionKey.Item2, shellId, isForceCheckIn);
                    if (otLock != null)
                    {
                        if (structure.TransactionsId != linkedStructreInfo.TransactionKey.Item2)
                        {
                            LockHelper.RemoveCheckoutLock(otLock);
                        }
                        LockHelper.UnlockEntity(otLock);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes a not-checked-out event for every structure with a model in the transaction,
        /// clearing each tree indicator whether or not it was set.
        /// </summary>
        private void ForceClearCheckOutIndicators(Guid transactionsId)
        {
            // Clear indicator on tree for modelcontroller
            IEnumerable<Structure> structures = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(transactionsId).Structures.Where((str => str.HasModel));
            foreach (Structure str in structures)
            {
                _eventAggregator.GetEvent<ModelCheckOutEvent>().Publish(new ModelCheckOutEventArgs(false, str.ModelId.Value));
            }
        }

        /// <summary>
        /// Each local attachment path is null when the server relative path is blank, and otherwise
        /// lies under the local root. Each flag also needs the matching facility setting:
        /// Structures for the structure, OrderTransactions for the order transaction and
        /// Attachments for the project. For example, a facility with Structures and Attachments
        /// set, but not OrderTransactions, copies the structure and project attachments only.
        /// </summary>
        private void SetAttachmentProperties(Structure structure, string localRootFolder,
                                             out string strAttachmentPath, out string otAttachmentPath,
                                             out string projectAttachmentPath, out bool downloadStructureAttachment,
                                             out bool downloadTransactionAttachment,
                                             out bool downloadProjectAttachment)
        {
            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(structure.TransactionsId, structure.TransactionsDbId);
            Project project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);

            strAttachmentPath = string.IsNullOrWhiteSpace(structure.AttachmentPath.RelativePath)
                                    ? null
                                    : Path.Combine(localRootFolder, structure.AttachmentPath.RelativePath);

            otAttachmentPath = string.IsNullOrWhiteSpace(orderTransaction.AttachmentPath.RelativePath)
                                   ? null
                                   : Path.Combine(localRootFolder, orderTransaction.AttachmentPath.RelativePath);

            projectAttachmentPath = string.IsNullOrWhiteSpace(project.AttachmentPath.RelativePath)
                                        ? null
                                        : Path.Combine(localRootFolder, project.AttachmentPath.RelativePath);

            downloadStructureAttachment = strAttachmentPath != null &&
                                          project.Facility.RemoteDesignerDownloads.HasFlag(RemoteDesignerDownloads.Structures);

            downloadTransactionAttachment = otAttachmentPath != null &&
                                            project.Facility.RemoteDesignerDownloads.HasFlag(RemoteDesignerDownloads.OrderTransactions);

            downloadProjectAttachment = projectAttachmentPath != null &&
                                        project.Facility.RemoteDesignerDownloads.HasFlag(RemoteDesignerDownloads.Attachments);
        }
    }
}
