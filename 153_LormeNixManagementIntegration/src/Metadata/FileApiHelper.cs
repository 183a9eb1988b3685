/*
 * Serves a remote file API for structure model files: it returns one model file for a structure,
 * order transaction or item owner, checks a structure out as a zip archive, and checks it back in
 * from uploaded bytes. GetModelFile resolves the owner to a structure database id, validates the
 * file and reports problems through the shared _errorMessage field. CheckOutStructure runs a chain
 * of guards, copies the model folder and allowed attachments into a temporary folder, zips it and
 * places checkout and edit locks on the order transaction and on linked transactions.
 * CheckInStructure archives the current model folder, overwrites the model file with the uploaded
 * content and releases those locks and lock files. SetUser must run first in check-out and
 * check-in, because _user feeds the lock owner names and the audit resolvers wired in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Management.ApplicationFramework;
using LormeNix.Management.Diagnostics;
using LormeNix.MaterialManagement.BusinessModel.BusinessManagers.RetailOrders;
using LormeNix.MessengerService.Client.BusIntegration;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Shared;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.FurnitureItems;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.DataAccess;
using LormeNix.Reporting.UI.Attachments;
using LormeNix.TrussBase.Interfaces;
using Prism.Regions;
using Unity;
using MetaResource = LormeNix.Common.BusinessEntities.Metadata;
using AdminResource = LormeNix.Administration.Resources.Resource;
using PMResource = LormeNix.ProjectManagement.Resources.Resource;
using SystemConfiguration = LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Management.Integration.Metadata
{
    /// <summary>
    /// Holds per-instance state in _user and _errorMessage between calls. GetModelFile and its
    /// helpers only ever set _errorMessage, and no method here resets it, so the message returned
    /// depends on earlier calls on the same instance.
    /// </summary>
    internal sealed class FileApiHelper
    {
        /// <summary>
        /// Known-folder id that GetDownloadsFolder passes to SHGetKnownFolderPath.
        /// </summary>
        private static Guid FOLDERID_Downloads = new Guid ("374DE290-123F-4565-9164-39C4925E467B");
        
        private static string FOLDER_Downloads = @"C:\Users\{0}\Downloads";

        /// <summary>
        /// Shell API returning an HRESULT, zero on success; Unicode marshalling returns the
        /// resolved path as a .NET string.
        /// </summary>
        [DllImport ("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath(
            [MarshalAs (UnmanagedType.LPStruct)] Guid rfid,
            uint dwFlags,
            IntPtr hToken,
            out string pszPath);

        #region Private Members

        /// <summary>
        /// Loaded by SetUser; read by the check-out and check-in guards, by lock creation and by
        /// both audit resolvers.
        /// </summary>
        private User _user;
        /// <summary>
        /// First error found while serving GetModelFile; an empty string means no error so far,
        /// which later steps test before doing more work.
        /// </summary>
        private string _errorMessage = string.Empty;
        /// <summary>
        /// Compared in CheckForFileErrors against megabytes times 1,000,000, so the limit is
        /// 20,000,000 bytes.
        /// </summary>
        private readonly int _maxFileSizeInMegabytes = 20;
        private AuditManager _auditManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Points the audit manager's user id and user name resolvers at this instance, so audit
        /// entries written later report whichever user SetUser loaded.
        /// </summary>
        internal FileApiHelper()
        {
            _auditManager = ApplicationModel.UnityContainer.Resolve<AuditManager>();
            _auditManager.Auditor.CurrentUserIdResolver.ResolveCurrentUserIdDelegate = CurrentUserIdResolver;
            _auditManager.Auditor.CurrentUserNameResolver.ResolveCurrentUserNameDelegate = CurrentUserNameResolver;
        }
         #endregion

        #region Methods

        /// <summary>
        /// Returns the model file bytes and a file name taken from the structure's job number, or
        /// an empty array together with the message left in _errorMessage. No exception is raised
        /// for any of the checked failure cases.
        /// </summary>
        internal byte[] GetModelFile(Guid ownerId, long ownerDbId, Guid businessObjectMetadataId, out string errorMessage, out string fileName)
        {
            fileName = string.Empty;
            byte[] modelFileContent = new byte[0];

            // Returns null when the owner cannot be mapped to exactly one structure; for an order
            // transaction with several structures it also sets the multiple-structure warning,
            // which is then returned through errorMessage.
            var structureDbId = this.GetStructureDbId(ownerId, ownerDbId, businessObjectMetadataId);

            if (structureDbId.HasValue)
            {
                // The null-conditional lets a missing path record be reported as "no model file"
                // rather than throwing.
                var modelFilePath = ModelRetrievalAPI.GetModelPathByOwnerId(structureDbId.Value)?.FilePath;

                if (String.IsNullOrEmpty(modelFilePath))
                {
                    _errorMessage = Resource.Structure_NoModelFile;
                }
                else if (FileSystemLogger.File.Exists(modelFilePath, "GetModelFile"))
                {
                    var file = new FileInfo (modelFilePath);
                    // Sets FileNotFound for an empty file or FileSizeTooLarge for one over the
                    // size limit.
                    this.CheckForFileErrors(file.LengthLogged("GetModelFile"));

                    // The && short-circuit means the collaboration check runs only when no error
                    // is set, and it writes its own message when the rules are absent.
                    if (String.IsNullOrEmpty(_errorMessage) && this.CollaborationRulesAreSet(modelFilePath))
                    {
                        modelFileContent = GetFileContents (modelFilePath);
                        // The structure Guid is looked up from the database id; if none is found,
                        // GetValueOrDefault passes Guid.Empty and the lookup relies on the
                        // database id alone.
                        Guid? structureId = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetStructureIdFromDbId(structureDbId.Value);
                        Structure foundStructure = AttachmentApiHelper.GetStructure(structureId.GetValueOrDefault(), structureDbId.Value);
                        // Null when the structure is not found, even though the content has
                        // already been read.
                        fileName = foundStructure?.JobNumber;
                    }
                }
                else
                {
                    _errorMessage = Resource.FileNotFound;
                }
            }

            errorMessage = _errorMessage;
            return modelFileContent;
        }

        /// <summary>
        /// Guard order: user permission, active structure link, model lock file, then locks held by
        /// other users on linked transactions. Each failed guard returns empty content with a
        /// message before anything is written to disk or locked.
        /// </summary>
        internal byte[] CheckOutStructure(Guid userId, Guid ownerId, long ownerDbId, out string errorMessage, out string fileName)
        {
            // Must come first, because _user.UserName is read by every guard and by the audit
            // resolvers.
            SetUser(userId);
            fileName = string.Empty;
            byte[] checkoutContent = new byte[0];
            
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
            Structure structure = AttachmentApiHelper.GetStructure(ownerId, ownerDbId);
            
            // Dereferences structure.JobNumber for the message, so GetStructure is expected to
            // return a structure here.
            if (!AttachmentApiHelper.CanCheckOutStructure(_user.UserName, structure))
            {
                errorMessage = string.Format(Resource.RemoteUser_CanNotCheckOut, structure.JobNumber);
                return checkoutContent;
            }

            // If the structure is currently linked, do not allow user to check it out (if they logged in on one computer, then checked out on another first).
            if (structureManagerBC.GetStructuresLinkStatusByStructureID(structure.DatabaseId.Value) == StructureLinkStatus.structuresAreCurrentlyLinked)
            {
                errorMessage = Resource.RemoteUser_ModelLinkedCheckOutError;
                return checkoutContent;
            }

            DirectoryPath directory = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
            // The lock file is the model file path with the lock suffix appended, the same name
            // LockModelFilesInOT writes, so its presence means the model is already checked out.
            if (FileSystemLogger.File.Exists(directory.FilePath + PMResource.ImportModel_ModelFileLock, "CheckOutStructure"))
            {
                errorMessage = string.Format(LormeNix.ProjectManagement.Resources.Resource.ModelStatus_ModelLocked, structure.JobNumber);
                return checkoutContent;
            }

            // A linked transaction locked by a different user blocks the checkout; the login names
            // are compared case-insensitively, so the caller's own lock under a differently cased
            // name does not block it.
            foreach (LinkedStructureInformation linkedItem in structureManagerBC.GetStructuresLinksByStructureID(structure.DatabaseId.Value))
            {
                EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid> { linkedItem.TransactionKey.Item2 });
                if (entityLock != null && entityLock.IsLocked && (String.Compare(entityLock.LockOwnerLoginName, _user.UserName, true) != 0))
                {
                    errorMessage = string.Format(PMResource.OTRef_IsLocked_Message, linkedItem.OrderTransactionReferenceAndName, entityLock.LockOwnerLoginName);
                    return checkoutContent;
                }
            }

            var filepathService = new FilepathService();
            string temprootFolder = string.Empty;
            string localRootFolder = string.Empty;
            BrokenRule brokenRule = default(BrokenRule);

            // Temporary root that receives the final archive and is deleted after a successful
            // zip.
            if (!filepathService.CreateTemporaryDirectory(ref temprootFolder, ref brokenRule))
            {
                errorMessage = brokenRule.ErrorMessage;
                return checkoutContent;
            }

            // create subfolder inside temp folder
            localRootFolder = Path.Combine(temprootFolder, Path.GetRandomFileName());
            // The random subfolder is what gets zipped, which keeps the archive file in the
            // temporary root out of its own contents.
            if (!filepathService.TryCreateDirectory(localRootFolder, out brokenRule))
            {
                errorMessage = brokenRule.ErrorMessage;
                return checkoutContent;
            }

            var orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
            var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
            // Reusing the server's relative path keeps the same folder layout inside the archive.
            string modelFolder = Path.Combine(localRootFolder, directory.RelativePath);

            // Logged before any folders are created or files copied, so the audit entry exists
            // even when a later step fails.
            this.AuditLogCheckOut(project, orderTransaction, structure);

            string strAttachmentPath, otAttachmentPath, projectAttachmentPath;
            bool downloadStructureAttachment, downloadTransactionAttachment, downloadProjectAttachment;
            // Returns null paths for attachments without a relative path and download flags that
            // also depend on the facility's RemoteDesignerDownloads setting.
            this.SetAttachmentProperties(structure, orderTransaction, project, localRootFolder, 
                out strAttachmentPath, out otAttachmentPath, out projectAttachmentPath, 
                out downloadStructureAttachment, out downloadTransactionAttachment, out downloadProjectAttachment);

            // Each attachment folder is created only when its flag is set; if any
            // TryCreateDirectory fails, control falls to the end of the method and returns that
            // call's broken-rule message.
            if(filepathService.TryCreateDirectory(modelFolder, out brokenRule))
            {
                if(!downloadStructureAttachment || filepathService.TryCreateDirectory(strAttachmentPath, out brokenRule))
                {
                    if(!downloadTransactionAttachment || filepathService.TryCreateDirectory(otAttachmentPath, out brokenRule))
                    {
                        if(!downloadProjectAttachment || filepathService.TryCreateDirectory(projectAttachmentPath, out brokenRule))
                        {
                            // Invalid file name characters in the job number become '-'; this name
                            // is used for the archive and for the checkout path.
                            var archiveName = FileHelper.ReplaceInvalidFileNameChars(structure.JobNumber, '-');
                            var downloadsFolder = GetDownloadsFolder(_user.UserName);
                            // The place the user's copy is expected to land (downloads folder,
                            // archive name, model relative path), stored on the lock so check-in
                            // can restore it.
                            var checkOutPath = Path.Combine(Path.Combine(downloadsFolder, archiveName), directory.RelativePath);
                            var bufferTransactionLockedEntityName = string.Format("{0} - {1} #{2}", PMResource.OrderTransaction_TypeName, PMResource.ReferencePropertyName, orderTransaction.Reference);
                            // Either creates a checkout lock or adds the checkout flag to an
                            // existing edit lock; other existing locks come back unchanged.
                            var entityLock = this.GetCheckoutLockOnEntity(structure.TransactionsId, _user.UserName, checkOutPath, bufferTransactionLockedEntityName);

                            // When the returned lock has no checkout flag, nothing is copied or
                            // locked, and the method still returns empty content with an empty
                            // error message.
                            if (entityLock.IsCheckoutLock)
                            {
                                try
                                {
                                    // copy model files
                                    FileHelper.CopyFilesInDirectory(directory.FullPath, modelFolder);

                                    // copy attachments
                                    if (downloadStructureAttachment) FileHelper.CopyFilesInDirectory(structure.AttachmentPath.FullPath, strAttachmentPath);
                                    // Attachment folders are copied only when
                                    // SetAttachmentProperties allowed them, matching the folders
                                    // created above.
                                    if (downloadTransactionAttachment) FileHelper.CopyFilesInDirectory(orderTransaction.AttachmentPath.FullPath, otAttachmentPath);
                                    if (downloadProjectAttachment) FileHelper.CopyFilesInDirectory(project.AttachmentPath.FullPath, projectAttachmentPath);

                                    // create archive
                                    archiveName += PMResource.ImportExport_ExportFileZipExtension;
                                    // Placed in the temporary root, outside localRootFolder, so
                                    // the zip does not try to include itself.
                                    var archiveFile = Path.Combine(temprootFolder, archiveName);
                                    try
                                    {
                                        // Zips the whole local root, so model and attachment
                                        // folders appear under their relative paths.
                                        ZipFile.CreateFromDirectory(localRootFolder, archiveFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        errorMessage = string.Format(PMResource.ImportExport_CreateZipError, archiveFile, ex.Message);
                                        return checkoutContent;
                                    }

                                    // get the content of the zip file
                                    checkoutContent = GetFileContents(archiveFile);
                                    // The returned name carries the zip extension, unlike the
                                    // value used for the checkout path.
                                    fileName = archiveName;

                                    // clean up the created directory
                                    try
                                    {
                                        // this should delete everything under the temp folder
                                        // but if some files cannot be deleted, there is nothing we can do about 
                                        // that (for e.g. a file accidentally copied into the upload folder
                                        // will remain there). In this case still
                                        // indicate successful result
                                        FileHelper.DeleteDirectory(temprootFolder);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any copy or read failure returns empty content and the
                                    // exception text; the locks further down are not taken on this
                                    // path.
                                    brokenRule = new BrokenRule(ex.Message);
                                    errorMessage = brokenRule.ErrorMessage;
                                    return checkoutContent;
                                }

                                // Locks are taken only after the archive was built: linked
                                // transactions get checkout and edit locks, and every model in
                                // this transaction gets a lock file.
                                LockLinkedStructures(structure, _user.UserName, checkOutPath);
                                LockModelFilesInOT(orderTransaction, _user.UserName);
                            }

                            errorMessage = string.Empty;
                            return checkoutContent;
                        }
                    }
                }
            }

            // Reached only when one of the nested TryCreateDirectory calls fails, so brokenRule
            // holds that failure.
            errorMessage = brokenRule.ErrorMessage;
            return checkoutContent;
        }

        /// <summary>
        /// Assigns the shared audit manager, creates the context from the wrapper, sets the CheckIn
        /// property on the wrapper, then records the entry against the structure.
        /// </summary>
        private void AuditLogCheckIn(Project project, OrderTransaction orderTransaction, Structure structure)
        {
            StaticAuditService.Instance.AssignAuditManager(_auditManager);
            var auditLogStructureWrapper = GetAuditLogStructureWrapper(project, orderTransaction, structure);
            var auditContext = StaticAuditService.Instance.CreateAuditContext(auditLogStructureWrapper, "CheckIn");
            auditLogStructureWrapper.CheckIn = PMResource.Project_CheckInPropertyName;

            StaticAuditService.Instance.BaseAuditProcedure(auditContext, structure, _auditManager);
        }

        /// <summary>
        /// Same sequence as AuditLogCheckIn, using the "CheckOut" context name and the CheckOut
        /// property.
        /// </summary>
        private void AuditLogCheckOut(Project project, OrderTransaction orderTransaction, Structure structure)
        {
            StaticAuditService.Instance.AssignAuditManager(_auditManager);
            var auditLogStructureWrapper = GetAuditLogStructureWrapper(project, orderTransaction, structure);
            var auditContext = StaticAuditService.Instance.CreateAuditContext(auditLogStructureWrapper, "CheckOut");
            auditLogStructureWrapper.CheckOut = PMResource.Project_CheckOutPropertyName;

            StaticAuditService.Instance.BaseAuditProcedure(auditContext, structure, _auditManager);
        }

        /// <summary>
        /// The audit label joins the two references, so transaction reference A1 and structure
        /// reference S2 give "A1-S2"; the project supplies the facility id.
        /// </summary>
        private StructureWrapper GetAuditLogStructureWrapper(Project project, OrderTransaction orderTransaction, Structure structure)
        {
            var auditLogStructureWrapper = new StructureWrapper();
            auditLogStructureWrapper.SetAuditTrackingInfo(
                structure,
                structure.DatabaseId,
                $"{orderTransaction.Reference}-{structure.Reference}",
                project.FacilityId);
            return auditLogStructureWrapper;
        }

        /// <summary>
        /// Returns true only after the content is written and all locks are released. It returns
        /// false when the permission check fails, when no lock exists on the transaction, when the
        /// lock still reports a checkout after removal, or when archiving or writing throws.
        /// </summary>
        internal bool CheckInStructure(Guid userId, Guid ownerId, long ownerDbId, byte[] content, out string errorMessage)
        {
            SetUser(userId);
            errorMessage = string.Empty;
            Structure structure = AttachmentApiHelper.GetStructure(ownerId, ownerDbId);
            
            bool canCheckIn;
            if (!AttachmentApiHelper.CanCheckInStructure(_user.UserName, structure, out canCheckIn))
            {
                errorMessage = string.Format(Resource.RemoteUser_CanNotCheckIn, structure.JobNumber);
                return false;
            }
                
            // The lock on the structure's own order transaction, the one CheckOutStructure placed.
            EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid> { structure.TransactionsId });
            if (entityLock != null)
            {
                // Captured before RemoveCheckoutLock clears it, so the checkout can be restored
                // with the same path if writing fails.
                string checkoutPath = entityLock.LockCheckoutPath;
                // Clears the checkout flag on this same object before the IsCheckoutLock test
                // below reads it.
                RemoveCheckoutLock(entityLock);

                if (!entityLock.IsCheckoutLock)
                {
                    DirectoryPath directory = ModelRetrievalAPI.GetModelPathByOwnerId(structure.DatabaseId.Value);
                    string rootFolderPath = directory.FullPath;
                    // The archive folder sits beside the model folder, under the same parent
                    // directory.
                    string modelArchiveFolder = Path.Combine(new DirectoryInfo(rootFolderPath).Parent.FullName, PMResource.ImportModel_ModelArchive);

                    try
                    {
                        if (!FileSystemLogger.Directory.Exists(modelArchiveFolder, "CheckInStructure"))
                        {
                            FileSystemLogger.Directory.CreateDirectory(modelArchiveFolder, "CheckInStructure");
                        }

                        // Named by the current date in MMddyyyy form, so there is one archive per
                        // day and a second check-in on the same day replaces it.
                        string archiveFileName = DateTime.Now.ToString("MMddyyyy") + PMResource.ImportExport_ExportFileZipExtension;
                        string archiveFile = Path.Combine(modelArchiveFolder, archiveFileName);

                        if (FileSystemLogger.File.Exists(archiveFile, "CheckInStructure"))
                        {
                            // Resetting attributes to Normal lets a read-only archive be deleted.
                            FileSystemLogger.File.SetAttributes(archiveFile, FileAttributes.Normal, "CheckInStructure");
                            FileSystemLogger.File.Delete(archiveFile, "CheckInStructure");
                        }

                        // The archive is taken before the model file is overwritten, so it keeps
                        // the state that existed before this check-in.
                        ZipFile.CreateFromDirectory(rootFolderPath, archiveFile);
                        // Writes the uploaded bytes over the model file path.
                        FileSystemLogger.File.WriteAllBytes(directory.FilePath, content, "CheckInStructure");

                        if (structure.HasModel)
                        {
                            // Records the new saved time on the model, passing the structure's
                            // smart-sync excluded list.
                            var defaultExcludedValues = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetSmartSyncExcludedList(structure.ModelId.Value).ToArray();
                            TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.UpdateModelSavedTime, typeof(Structure), structure.ModelId.Value, DateTime.Now, defaultExcludedValues);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure the checkout lock is placed again with the saved path, so the
                        // user keeps the checkout and can retry; the exception message is
                        // returned.
                        var transaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
                        string reference = transaction.GetOTReference(structure.TransactionsId, structure.TransactionsDbId);
                        string bufferTransactionLockedEntityName = string.Format("{0} - {1} #{2}", PMResource.OrderTransaction_TypeName, PMResource.ReferencePropertyName, reference);
                        this.GetCheckoutLockOnEntity(structure.TransactionsId, _user.UserName, checkoutPath, bufferTransactionLockedEntityName);
                        errorMessage = ex.Message;
                        return false;
                    }

                    // Cleanup only if the folder exists, sometimes its not created while checking-in the structure
                    if (FileSystemLogger.Directory.Exists(rootFolderPath, "CheckInStructure"))
                    {
                        // This lock file name is the model folder's path plus its own folder name
                        // plus the lock suffix.
                        var buffer = Path.Combine(rootFolderPath, new DirectoryInfo(rootFolderPath).Name + PMResource.ImportModel_ModelFileLock);

                        if (FileSystemLogger.File.Exists(buffer, "CheckInStructure"))
                        {
                            FileSystemLogger.File.SetAttributes(buffer, FileAttributes.Normal, "CheckInStructure");
                            FileSystemLogger.File.Delete(buffer, "CheckInStructure");
                        }
                    }

                    // Lock files are removed first for every model in the structure's transaction,
                    // then the locks on linked transactions are released.
                    UnlockModelFilesInOT(StructureManagerBC.GetOrderTransaction(structure));
                    UnlockLinkedStructures(structure);

                    var orderTransaction = StructureManagerBC.GetOrderTransaction(structure);
                    var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(orderTransaction.ProjectId, orderTransaction.ProjectDbId);
                    this.AuditLogCheckIn(project, orderTransaction, structure);

                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Maps an owner to a structure database id: a structure owner is its own id, an order
        /// transaction needs exactly one structure, and an item uses its StructureDbId. Zero
        /// structures or an unknown metadata id return null without a message.
        /// </summary>
        private long? GetStructureDbId(Guid ownerId, long ownerDbId, Guid metadataId)
        {
            var orderTransactionManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>();
            var itemManager = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();

            long? structureDbId = null;

            if (metadataId == MetaResource.BusinessObjectStructure)
            {
                structureDbId = ownerDbId;
            }
            else if (metadataId == MetaResource.BusinessObjectOrderTransaction)
            {
                // Loaded by database id alone, with Guid.Empty as the id.
                var orderTransaction = orderTransactionManager.Get(Guid.Empty, ownerDbId, false);
                if (orderTransaction != null)
                {
                    if (orderTransaction.Structures.Count() == 1)
                    {
                        structureDbId = orderTransaction.Structures.First().DatabaseId;
                    }
                    else if (orderTransaction.Structures.Count() > 1)
                    {
                        // Only this branch writes a message; GetModelFile then skips file access
                        // because no id is returned.
                        _errorMessage = Resource.MultipleStructureWarningMessage;
                    }
                }
            }
            else if (metadataId == MetaResource.BusinessObjectItem)
            {
                var item = itemManager.Get(ownerId, ownerDbId, false);
                if (item != null)
                {
                    structureDbId = item.StructureDbId;
                }
            }

            return structureDbId;
        }

        /// <summary>
        /// Returns an empty array for a blank path, a missing file or any read exception, so
        /// callers cannot tell an empty file from a failure.
        /// </summary>
        internal static byte[] GetFileContents(string path)
        {
            var fileContents = new byte[0];
            try
            {
                if (!string.IsNullOrWhiteSpace(path) && FileSystemLogger.File.Exists(path, "GetFileContents"))
                {
                    fileContents = FileSystemLogger.File.ReadAllBytes(path, "GetFileContents");
                }
            }
            catch
            {
            }
            return fileContents;
        }

        private bool CollaborationRulesAreSet(string path)
        {
            var isSet = false;
            // Without the model application plug-in the rules count as not set, and the same error
            // message is written.
            var aModelApp = PluginProvider.GetModelApplicationPlugIn(false);

            if (aModelApp != null)
            {
                isSet = aModelApp.CollaborationRulesAreSet(path);
            }

            if (!isSet)
            {
                _errorMessage = Resource.CollaborationRules_NotSet;
            }

            return isSet;
        }

        /// <summary>
        /// Zero length reports FileNotFound only if no error is already set; the size branch
        /// overwrites any earlier message. For example, 25,000,000 bytes is rejected, while exactly
        /// 20,000,000 passes.
        /// </summary>
        private void CheckForFileErrors(long fileLength)
        {
            if (fileLength == 0 && string.IsNullOrEmpty(_errorMessage))
            {
                _errorMessage = Resource.FileNotFound;
            }
            // Minimum file upload service rejects file size greater than 20MB, checking the size here to prevent a
            // connection closed error by the service
            else if (fileLength > (_maxFileSizeInMegabytes * 1000000))
            {
                _errorMessage = Resource.FileSizeTooLarge;
            }
        }

        /// <summary>
        /// Each attachment path is null when its relative path is blank, and downloading also
        /// requires the matching flag in the facility's RemoteDesignerDownloads. For example, a
        /// project attachment with a relative path but without the ProjectAttatchments flag yields
        /// a path with a false download flag.
        /// </summary>
        private void SetAttachmentProperties(Structure structure, OrderTransaction orderTransaction, Project project, string localRootFolder, 
            out string strAttachmentPath, out string otAttachmentPath, out string projectAttachmentPath, 
            out bool downloadStructureAttachment, out bool downloadTransactionAttachment, out bool downloadProjectAttachment)
        {
            strAttachmentPath = string.IsNullOrWhiteSpace(structure.AttachmentPath.RelativePath) ? null : Path.Combine(localRootFolder, structure.AttachmentPath.RelativePath);
            otAttachmentPath = string.IsNullOrWhiteSpace(orderTransaction.AttachmentPath.RelativePath) ? null : Path.Combine(localRootFolder, orderTransaction.AttachmentPath.RelativePath);
            projectAttachmentPath = string.IsNullOrWhiteSpace(project.AttachmentPath.RelativePath) ? null : Path.Combine(localRootFolder, project.AttachmentPath.RelativePath);

            downloadStructureAttachment = (strAttachmentPath != null && project.Facility.RemoteDesignerDownloads.HasFlag(SystemConfiguration.RemoteDesignerDownloads.StructureAttatchments));
            downloadTransactionAttachment = (otAttachmentPath != null && project.Facility.RemoteDesignerDownloads.HasFlag(SystemConfiguration.RemoteDesignerDownloads.OrderTransactionAttatchments));
            downloadProjectAttachment = (projectAttachmentPath != null && project.Facility.RemoteDesignerDownloads.HasFlag(SystemConfiguration.RemoteDesignerDownloads.ProjectAttatchments));
        }

        /// <summary>
        /// Transactions are de-duplicated by key. Transactions other than the structure's own get a
        /// checkout lock, since CheckOutStructure already placed one on its own; every transaction,
        /// the structure's own included, then gets an edit lock.
        /// </summary>
        private void LockLinkedStructures(Structure structure, string userName, string checkoutPath)
        {
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            var linkedItems = structureManagerBC.GetStructuresLinksByStructureID(structure.DatabaseId.Value);

            List<Guid> transactionKeyArray = new List<Guid>();
            
            foreach (LinkedStructureInformation linkedItem in linkedItems)
            {
                if (!transactionKeyArray.Contains(linkedItem.TransactionKey.Item2))
                {
                    transactionKeyArray.Add(linkedItem.TransactionKey.Item2);
                    string otReference = string.Format("{0} - {1} #{2}", PMResource.OrderTransaction_TypeName, PMResource.ReferencePropertyName, linkedItem.OrderTransactionReference);

                    // Skipping the own transaction avoids a second checkout lock request on the
                    // entity already locked by CheckOutStructure.
                    if (structure.TransactionsId != linkedItem.TransactionKey.Item2)
                    {
                        this.GetCheckoutLockOnEntity(linkedItem.TransactionKey.Item2, userName, checkoutPath, otReference);
                    }
                    this.LockEntity(linkedItem.TransactionKey.Item2, userName, otReference);
                }
            }
        }

        /// <summary>
        /// Mirrors LockLinkedStructures: the checkout flag is removed only from other transactions,
        /// since CheckInStructure already removed it from the structure's own, and the edit flag is
        /// removed from each one.
        /// </summary>
        private void UnlockLinkedStructures(Structure structure)
        {
            StructureManagerBC structureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

            var linkedItems = structureManagerBC.GetStructuresLinksByStructureID(structure.DatabaseId.Value);
            List<Guid> transactionKeyArray = new List<Guid>();

            foreach (LinkedStructureInformation linkedItem in linkedItems)
            {
                if (!transactionKeyArray.Contains(linkedItem.TransactionKey.Item2))
                {
                    transactionKeyArray.Add(linkedItem.TransactionKey.Item2);
                    EntityLock entityLock = LockHelper.GetEntityLock(new List<Guid> { linkedItem.TransactionKey.Item2 });
                    if (entityLock != null)
                    {
                        if (structure.TransactionsId != linkedItem.TransactionKey.Item2)
                        {
                            this.RemoveCheckoutLock(entityLock);
                        }
                        this.UnlockEntity(entityLock);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a lock file beside each model file in the transaction, containing the user name
        /// and the current time in general short format. Models whose files are missing are
        /// skipped, and access-denied errors are ignored.
        /// </summary>
        private void LockModelFilesInOT(OrderTransaction orderTransaction, string userName)
        {
            foreach (var structure in orderTransaction.Structures.Where(str => str.HasModel))
            {
                var modelFilePath = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath;
                try
                {
                    if (FileSystemLogger.File.Exists(modelFilePath, "LockModelFilesInOT"))
                    {
                        using (StreamWriter sw = new StreamWriter(modelFilePath + PMResource.ImportModel_ModelFileLock))
                        {
                            sw.WriteLine(userName);
                            sw.WriteLine(DateTime.Now.ToString("g"));
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    //nothing to do just need to catch the error
                }
            }
        }

        /// <summary>
        /// Deletes each model's lock file, resetting its attributes first so a read-only file can
        /// be removed; models without a lock file are skipped.
        /// </summary>
        private void UnlockModelFilesInOT(OrderTransaction orderTransaction)
        {
            foreach (var structure in orderTransaction.Structures.Where(str => str.HasModel))
            {
                string buffer = ModelRetrievalAPI.GetModelPathByModelId(structure.ModelId.Value).FilePath + PMResource.ImportModel_ModelFileLock;
                if (FileSystemLogger.File.Exists(buffer, "UnlockModelFilesInOT"))
                {
                    FileSystemLogger.File.SetAttributes(buffer, FileAttributes.Normal, "UnlockModelFilesInOT");
                    FileSystemLogger.File.Delete(buffer, "UnlockModelFilesInOT");
                }
            }
        }

        /// <summary>
        /// With no lock on the entity, it builds a new checkout lock owned by userName on this
        /// machine and process. An existing lock that has no edit flag, or already has the checkout
        /// flag, is returned untouched. Only an edit lock without the checkout flag gets the flag
        /// and path added and is resubmitted. The returned lock is whatever LockEntity yields.
        /// </summary>
        private EntityLock GetCheckoutLockOnEntity(Guid entityId, string userName, string checkoutFilePath, string lockedEntityName)
        {
            var entityIds = new List<Guid> { entityId };
            var entityLock = LockHelper.GetEntityLock(entityIds);

            if (entityLock == null)
            {
                var timeInServer = TransactionManager.DefaultInstance.GetDateTimeInServer();

                entityLock = new EntityLock(Guid.NewGuid(), null, entityIds, 
                    "OrderTransaction", 
                    string.Empty, timeInServer, timeInServer, userName, 
                    Environment.MachineName, 
                    Process.GetCurrentProcess().Id,
                    LockResult.CheckoutLock, string.Empty, checkoutFilePath, lockedEntityName);
            }
            else if (!entityLock.IsEditLock || entityLock.IsCheckoutLock)
            {
                return entityLock;
            }

            entityLock.LockCheckoutPath = checkoutFilePath;
            entityLock.LockResult |= LockResult.CheckoutLock;
            entityLock = TransactionManager.DefaultInstance.LockEntity(entityLock);
            return entityLock;
        }

        /// <summary>
        /// Creates a new edit lock when none exists and returns early when one already carries the
        /// edit flag; any other existing lock is resubmitted as it is.
        /// </summary>
        private void LockEntity(Guid entityId, string userName, string lockedEntityName)
        {
            var entityIds = new List<Guid> { entityId };
            var entityLock = LockHelper.GetEntityLock(entityIds);

            if (entityLock == null)
            {
                var timeInServer = TransactionManager.DefaultInstance.GetDateTimeInServer();

                entityLock = new EntityLock(Guid.NewGuid(), null, entityIds, 
                    "OrderTransaction", 
                    string.Empty, timeInServer, timeInServer, userName, 
                    Environment.MachineName, 
                    Process.GetCurrentProcess().Id,
                    LockResult.EditLock, string.Empty, string.Empty, lockedEntityName);
            }
            else if (entityLock.IsEditLock)
            {
                return;
            }
            TransactionManager.DefaultInstance.LockEntity(entityLock);
        }

        /// <summary>
        /// Only locks carrying the checkout flag are changed; the path is cleared and the flag
        /// removed before UnlockEntity is called, leaving any other flags in place.
        /// </summary>
        private void RemoveCheckoutLock(EntityLock entityLock)
        {
            if(entityLock.IsCheckoutLock)
            {
                entityLock.LockCheckoutPath = string.Empty;
                entityLock.LockResult &= ~LockResult.CheckoutLock;
                TransactionManager.DefaultInstance.UnlockEntity(entityLock);
            }
        }

        /// <summary>
        /// Clears only the edit flag; any other flags on the lock are sent to UnlockEntity
        /// unchanged.
        /// </summary>
        private void UnlockEntity(EntityLock entityLock)
        {
            entityLock.LockResult &= ~LockResult.EditLock;
            TransactionManager.DefaultInstance.UnlockEntity(entityLock);
        }

        /// <summary>
        /// With a zero token the shell lookup runs for the account of this process; the user name
        /// is used only in the fallback format when the call returns non-zero.
        /// </summary>
        private static string GetDownloadsFolder(string userName)
        {
            if (SHGetKnownFolderPath(FOLDERID_Downloads, 0, IntPtr.Zero, out string downloadsPath) == 0)
            {
                return downloadsPath;
            }
            else
            {
                return string.Format(FOLDER_Downloads, userName);
            }
        }

        /// <summary>
        /// Ignores its userId argument and describes whichever user SetUser last loaded, or returns
        /// an empty string when no user has been set.
        /// </summary>
        private string CurrentUserNameResolver(Guid userId)
        {
            if (_user != null)
                return $"{_user.FullName} ({_user.UserName})";
            return string.Empty;
        }

        /// <summary>
        /// Reads _user directly, so it depends on SetUser having run.
        /// </summary>
        private Guid CurrentUserIdResolver()
        {
            return _user.UserId;
        }

        /// <summary>
        /// Loads the user by id; both the guards and the audit resolvers read the result.
        /// </summary>
        private void SetUser(Guid userId)
        {
            _user = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(userId);
        }
        #endregion
    }
}
