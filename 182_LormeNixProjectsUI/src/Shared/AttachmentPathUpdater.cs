/*
 * Maintains the attachment folder of one selected file-attachable entity by holding an
 * IAttachmentsSource that AttachmentSourceFactory builds from that entity and this updater. Path
 * checks, moves and root-folder creation are passed to that source. A folder move copies files
 * from the old path to the new one on a progress dialog's background worker. The old folder is
 * deleted only after a successful copy, failures are gathered in _updatePathErrors, and they are
 * shown when the worker completes. The bulk update methods replace _source for each order
 * transaction or structure they visit and start a path update when its folder pattern holds a
 * reference token, so later calls act on the last entity visited. Static helpers build
 * DirectoryInfoItem trees only for paths that exist on disk.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Shared.Attachments;

#endregion

// ReSharper disable once CheckNamespace
namespace LormeNix.Projects.UI.Shared
{
    public class AttachmentPathUpdater : EmptyViewModel, ICleanupable
    {
        #region Fields

        /// <summary>
        /// Root folder tree for the current source; the static builder leaves it null when the
        /// attachment path is blank or missing on disk.
        /// </summary>
        private DirectoryInfoItem              _currentDirectory;
        private readonly Stack<DirectoryInfoItem>    _directoryStack           = new Stack<DirectoryInfoItem>();
        private readonly Stack<string>               _directoryNavigationStack = new Stack<string>();
        /// <summary>
        /// Recreated by MoveRootDirectory before each worker run, filled on the worker thread by
        /// DoWork, and read again there and in the completion handler.
        /// </summary>
        private List<BrokenRule>                _updatePathErrors;
        private bool                            _attachmentsEnabled;
        /// <summary>
        /// Replaced by ReinitializeSource and on each pass of the bulk update loops, so every
        /// delegating method acts on the entity it was created for most recently.
        /// </summary>
        private IAttachmentsSource              _source;
        private bool                            _OTStatusHasChanged;
        private readonly IFilepathService             _filepathService;
        private readonly ICommonDialogService         _commonDialogService;
        private readonly IExtensionInfoManager        _extensionInfoManager;
        /// <summary>
        /// Matched with Contains against a source's FacilityAttachmentFolder, which is a substring
        /// test, so the token counts wherever it appears in that text.
        /// </summary>
        private const string ProjectReferenceTokenValue = "8";
        private const string OTReferenceTokenValue = "7";

        #endregion

        #region Constructors

        /// <summary>
        /// _source must exist before CheckAttachmentsEnabled and CreateRootDirectoryInfo run,
        /// because both read it; the factory also receives this updater.
        /// </summary>
        public AttachmentPathUpdater(IExtensionInfoManager             extensionInfoManager,
                                            IFilepathService             filepathService,
                                            ICommonDialogService         commonDialogService,
                                            IFileAttachableContainer fileAttachableContainer)
        {
            Log.Debug("AttachmentPathUpdater|start|");
            _filepathService = filepathService;
            _commonDialogService = commonDialogService;
            _extensionInfoManager = extensionInfoManager;
            _OTStatusHasChanged = false;

            _source = AttachmentSourceFactory.Create(fileAttachableContainer.SelectedFileAttachableEntity, this);
            CheckAttachmentsEnabled();
            CreateRootDirectoryInfo();
            Log.Debug("AttachmentPathUpdater|finish|");
        }

        #endregion

        #region Properties

        public bool AttachmentsEnabled
        {
            get { return _attachmentsEnabled; }
            set { _attachmentsEnabled = value; }
        }
        /// <summary>
        /// OT Status changed gets manually set when OT status is update
        /// </summary>
        public bool OTStatusHasChanged
        {
            get { return _OTStatusHasChanged; }
            set { _OTStatusHasChanged = value; }
        }

        /// <summary>
        /// Assigned through the base Set helper with the property name, unlike the plain field
        /// setters of the two properties above.
        /// </summary>
        public DirectoryInfoItem CurrentDirectory
        {
            get { return _currentDirectory; }
            set { Set(ref _currentDirectory, value, "CurrentDirectory"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initiates the process for updating the attachment path.  This stops in the case that the new attachment path will require
        /// navigating to a directory that does not exist.
        /// </summary>
        public void StartPathUpdate()
        {
            // The broken rules are shown under the invalid-folder title, but the root tree is
            // rebuilt in both cases, so the view follows whatever path the source now holds.
            List<BrokenRule> brokenRulesMoveAttachmentPath = _source.MoveAttachmentPath(false);
            if(brokenRulesMoveAttachmentPath.Any())
                MessageBoxEx.ShowErrorMessages(Resource.Attachment_FolderPathInvalidTitle, brokenRulesMoveAttachmentPath);
                
            CreateRootDirectoryInfo();
        }
        
        /// <summary>
        /// Creates and displays the specified path.  This method assumes that the directory does not exist.
        /// </summary>
        public void CreateRootDirectory()
        {
            _source.CreateRootDirectory();
        }
        
        /// <summary>
        /// Determines if an attachment may be created if the path is specified.
        /// </summary>
        /// <returns></returns>
        public bool CanUpdateFolderLocation()
        {
            // Used in the bulk loops as the gate before StartPathUpdate, always against the source
            // most recently created.
            return _source.IsNewAttachmentPathAvailable();
        }

		/// <summary>
        /// Refreshes the Root Directory using the updated attachment path.
        /// </summary>
		public void RefreshRootDirectory()
		{
            Log.Trace("AttachmentPathUpdater.RefreshRootDirectory|start|");
            // Reset to null before the source rebuilds the root, so nothing from the previous path
            // stays in the property if the rebuild does not assign it.
            CurrentDirectory = null;
			CreateRootDirectoryInfo();
            Log.Trace("AttachmentPathUpdater.RefreshRootDirectory|finish|");
        }

        #region ICleanupable

        public void Cleanup()
        {
            
        }

        #endregion

        public void ReinitializeSource(IFileAttachableContainer fileAttachableContainer)
        {
            Log.Debug("AttachmentPathUpdater.Reinitializesource|start|");
            ReinitializeSource(fileAttachableContainer.SelectedFileAttachableEntity);
            Log.Debug("AttachmentPathUpdater.Reinitializesource|finish|");
        }
        /// <summary>
        /// Rebuilds the root tree but does not recompute AttachmentsEnabled; call
        /// CheckAttachmentsEnabled afterwards if the new entity may differ.
        /// </summary>
        public void ReinitializeSource(IFileAttachable attachable)
        {
            _source = AttachmentSourceFactory.Create(attachable, this);
            CreateRootDirectoryInfo();
        }

        public void CheckAttachmentsEnabled()
        {
            Log.Trace("AttachmentPathUpdater.CheckAttachmentsEnabled|start|");
            // Either value is enough: a blank full path with a non-blank facility folder pattern
            // still enables attachments, and only both blank disables them.
            AttachmentsEnabled = (!string.IsNullOrWhiteSpace(_source.AttachmentPath.FullPath) || !string.IsNullOrWhiteSpace(_source.FacilityAttachmentFolder));
            Log.Trace("AttachmentPathUpdater.CheckAttachmentsEnabled|finish|");
        }

        #region New Order AttachmentPathUpdater 01-20-2023

        //Note: We have to pass values due to not knowing the latest values on our entities as they wouldn't be ours.
        public void UpdateStructurePathsByCurrentOT(OrderTransaction orderTransaction, Facility facility)
        {
            //Loop through any structures and check if their attachment paths
            //need to be updated.
            foreach(Structure structure in orderTransaction.Structures)
            {
                // Each structure overwrites _source, so after the loop it belongs to the last
                // structure, or is unchanged when there are no structures.
                _source = AttachmentSourceFactory.Create(structure, this);
                // The facility comes from the caller rather than from the structure. All three
                // tests must pass: a non-blank folder pattern, the order-transaction token in it,
                // and a facility that does not generate folders by id.
                if(!string.IsNullOrWhiteSpace(_source.FacilityAttachmentFolder) && _source.FacilityAttachmentFolder.Contains(OTReferenceTokenValue) && !facility.GenerateFoldersById)
                {
                    if(CanUpdateFolderLocation())
                    {
                        StartPathUpdate();
                    }
                }
            }
        }


        /// <summary>
        /// Saving or cancelling previously changed OT's causes old attachment path to be used.
        ///  Updates junction(s), OT(s), and Structure(s) with an incorrect attachment path.
        /// </summary>
        public void UpdateOTAndStructurePathsByCurrentProject(IProjectsController controller)
        {
            // Reads the cloned selection; anything that is not a Project ends the method without
            // touching any path.
            Project userCurrentProject = controller.ClonedSelectedEntity as Project;

            if (userCurrentProject is null)
                return;
            
            //Loop through any OT's and their structures to see if their attachment paths
            //need to be updated.
            foreach(OrderTransaction orderTransaction in userCurrentProject.OrderTransactions)
            {
                //Indirect Clone the OT to separate it from the one sitting in memory as the Attachment path source when created
                //first caches off the first instance of the OT and compares that against the current instance.
                OrderTransaction orderTransactionClone = (OrderTransaction)orderTransaction.Clone();

                //NOTE: This will refresh with the CACHED Project when called, not the new instance.
                _source = AttachmentSourceFactory.Create(orderTransactionClone, this);
                // The folder-by-id setting is taken from the controller's cached project, not from
                // the cloned order transaction.
                if(!string.IsNullOrWhiteSpace(_source.FacilityAttachmentFolder) && _source.FacilityAttachmentFolder.Contains(ProjectReferenceTokenValue) && !controller.CachedCurrentProject.Facility.GenerateFoldersById)
                {
                    if(CanUpdateFolderLocation())
                    {
                        StartPathUpdate();
                    }
                }

                //Loop through any structures and check if their attachment paths
                //need to be updated.
                foreach(Structure structure in orderTransactionClone.Structures)
                {
                    //NOTE: This will refresh with the CACHED Project when called, not the new instance.
                    _source = AttachmentSourceFactory.Create(structure, this);
                    // Runs the same project-token test for each structure of the cloned order
                    // transaction. A structure is checked even when its order transaction was not
                    // updated.
                    if(!string.IsNullOrWhiteSpace(_source.FacilityAttachmentFolder) && _source.FacilityAttachmentFolder.Contains(ProjectReferenceTokenValue) && !controller.CachedCurrentProject.Facility.GenerateFoldersById)
                    {
                        if(CanUpdateFolderLocation())
                        {
                            StartPathUpdate();
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Static Methods

        /// <summary>
        /// Returns null when the path is blank or does not exist. Otherwise it returns a root item
        /// with one child item added for each child attachment path that passes the same existence
        /// test.
        /// </summary>
        public static DirectoryInfoItem CreateRootDirectoryInfo(IFileAttachable attachable, IExtensionInfoManager extensionInfoManager)
        {
            Log.Trace("AttachmentPathUpdater.CreateRootDirectoryInfo|start|");
            if (IsValidAttachmentPath(attachable.AttachmentPath.FullPath))
            {
                DirectoryInfoItem root = new DirectoryInfoItem(new DirectoryInfo(attachable.AttachmentPath.FullPath), extensionInfoManager, true);
                foreach (DirectoryInfoItem attachmentFolder in GetChildAttachmentFolders(attachable, extensionInfoManager))
                {
                    root.AddItemToDirectoryListing(attachmentFolder);
                }
                Log.Trace("AttachmentPathUpdater.CreateRootDirectoryInfo|finish|");
                return root;
            }
            return null;
        }

        /// <summary>
        /// Builds only the root for a bare path, with no child attachment folders added.
        /// </summary>
        public static DirectoryInfoItem CreateRootDirectoryInfo(string attachmentPath, ExtensionInfoManager extensionInfoManager)
        {
            if (IsValidAttachmentPath(attachmentPath))
            {
                return new DirectoryInfoItem(new DirectoryInfo(attachmentPath), extensionInfoManager, true);
            }
            return null;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The destination is the current path of the chosen source, either providedSource or
        /// _source. The move is refused with one generic error if either path is blank or any
        /// broken rule was passed in.
        /// </summary>
        internal void MoveRootDirectory(DirectoryPath previousAttachmentPath, IEnumerable<BrokenRule> brokenRules, IAttachmentsSource providedSource = null)
        {
            IAttachmentsSource updateSource = providedSource ?? _source;

            if (string.IsNullOrWhiteSpace(previousAttachmentPath.FullPath) || string.IsNullOrWhiteSpace(updateSource.AttachmentPath.FullPath) || brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessage(Resource.UpdateAttachmentPath_ErrorUpdatingPath);
                return;
            }
            string destinationPath = updateSource.AttachmentPath.FullPath;
            ProgressDialogWindowViewModelInitArgs progressDialogInit = new ProgressDialogWindowViewModelInitArgs(
                                                                                Resource.UpdateAttachmentPath_ProgressDialogTitle,
                                                                                Resource.UpdatePath_ProgressDialogStatusTextSingle, 
                                                                                true, false, 0, 0, 0);
            IProgressDialogWindowViewModel progressDialog = _commonDialogService.CreateProgressDialog(progressDialogInit,
                                                                                      UpdateAttachmentPathBackgroundWorkerDoWork, null,
                                                                                      UpdateAttachmentPathBackgroundWorkerCompleted);
            // A fresh list ensures the worker and completion handler see only this move's errors.
            _updatePathErrors = new List<BrokenRule>();
            // DoWork unpacks this list by index, old DirectoryPath at 0 and destination string at
            // 1, so the order must match.
            List<object> parameters = new List<object> { previousAttachmentPath, destinationPath };
            progressDialog.BackgroundWorker.RunWorkerAsync(parameters);
        }

        internal void CreateRootDirectory(string attachmentPath)
        {
            // On success the root tree is rebuilt through the source; on failure only the broken
            // rule's message is shown and the tree is left as it was.
            if (_filepathService.TryCreateDirectory(attachmentPath, out BrokenRule brokenRule))
            {
                CreateRootDirectoryInfo();
            }
            else
            {
                MessageBoxEx.ShowErrorMessage(brokenRule.ErrorMessage);
            }
        }

        internal void CreateRootDirectoryInfo(IFileAttachable attachable)
        {
            CurrentDirectory = CreateRootDirectoryInfo(attachable, _extensionInfoManager);
        }

        private static IEnumerable<DirectoryInfoItem> GetChildAttachmentFolders(IFileAttachable attachable, IExtensionInfoManager extensionInfoManager)
        {
            Log.Trace("AttachmentPathUpdater.GetChildAttachmentFolders|start|");
            // Query syntax defers the Select: GetChildrenAttachmentPaths and
            // GetAttachmentPrivileges run here, but the DirectoryInfoItem objects are created only
            // when the result is enumerated, after the finish trace.
            IEnumerable<DirectoryInfoItem> rtn = from attachmentPath in attachable.GetChildrenAttachmentPaths(IsValidAttachmentPath, GetAttachmentPrivileges()) select new DirectoryInfoItem(new DirectoryInfo(attachmentPath), extensionInfoManager, true);
            Log.Trace("AttachmentPathUpdater.GetChildAttachmentFolders|finish|");
            return rtn;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on the worker thread. The copy is attempted only if the old folder exists. If that
        /// check or the copy fails, one broken rule naming both paths is recorded and nothing is
        /// deleted.
        /// </summary>
        private void UpdateAttachmentPathBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;
            DirectoryPath previousAttachmentPath = args[0] as DirectoryPath;
            string destination = args[1] as string;
            if (_filepathService.DoesDirectoryExist(previousAttachmentPath.FullPath) &&
                FileHelper.CopyFilesInDirectory(previousAttachmentPath.FullPath, destination, true, null, null))
            {
                // Deletion happens only after CopyFilesInDirectory reported success, so a failed
                // copy never removes the only copy of the files.
                _filepathService.DeleteDirectory(previousAttachmentPath.FullPath, previousAttachmentPath.RootPath, true);
            }
            else
            {
                _updatePathErrors.Add(new BrokenRule(Resource.UpdatePath_ErrorMovingFiles, new List<string>() {previousAttachmentPath.FullPath, destination}, null));
            }
            if (!_updatePathErrors.Any())
            {
                // Creates and displays the destination only when this run recorded no error.
                CreateRootDirectory(destination);
            }
        }

        private void UpdateAttachmentPathBackgroundWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Clears any WPF cursor override left from the operation before errors are reported.
            Mouse.OverrideCursor = null;
            if (_updatePathErrors.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.UpdateAttachmentPath_UpdateProblemsMessage, _updatePathErrors);
            }
        }

        private static bool IsValidAttachmentPath(string path)
        {
            Log.Trace("AttachmentPathUpdater.IsValidAttachmentPath|start|");
            bool rtn = false;
            // Uses the FilepathService singleton instead of the injected service, because this
            // method is static and has no instance fields.
            if (!string.IsNullOrWhiteSpace(path) && FilepathService.Instance.DoesDirectoryExist(path))
            {
                rtn = true;
            }
            Log.Trace("AttachmentPathUpdater.IsValidAttachmentPath|finish|");
            return rtn;
        }

        private void CreateRootDirectoryInfo()
        {
            // Delegates to the current source, so which root is rebuilt depends on which entity
            // _source was last created for.
            _source.CreateRootDirectoryInfo();
        }

        private static Dictionary<ProjectManagementPermission, Privilege> GetAttachmentPrivileges()
        {
            // A new dictionary is built on each call, so the three attachment privileges reflect
            // the current user at that moment.
            return new Dictionary<ProjectManagementPermission, Privilege>
                {
          { ProjectManagementPermission.ReadAttachment, ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ReadAttachment, null)}
        , { ProjectManagementPermission.AddAttachment, ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.AddAttachment, null) }
        , { ProjectManagementPermission.DeleteAttachments, ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.DeleteAttachments, null) }
                };
        }
        #endregion
    }
}
