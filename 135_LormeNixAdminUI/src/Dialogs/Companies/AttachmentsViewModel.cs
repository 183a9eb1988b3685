/*
 * Shows a company's attachment folder and lets the user copy files into it, send selected entries
 * to the recycle bin, and open files or the folder in the shell. Initialize must run first: it
 * stores the profile and permission flag, and, when a system attachment path is configured,
 * creates an organization folder beneath it. SetCurrentDirectory then resolves a per-company
 * subfolder inside that, creates it if needed, and exposes it as CurrentDirectory. Any failure to
 * find or create a folder leaves CurrentDirectory null and puts a user-facing text in
 * CannotFindAttachmentPathMessage. The permission flag and CurrentDirectory gate the commands, and
 * their setters re-raise CanExecuteChanged so bound controls update.
 */
namespace LormeNix.Admin.UI.Dialogs.Companies {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;

    using Microsoft.VisualBasic.FileIO;

    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Admin.UI.Shared.Attachments;

    using LormeNix.Fusion.Model;
    using LormeNix.Foundation.UI.ViewModel;
    using Prism.Commands;
    using LormeNix.Foundation.UI;
    using LormeNix.Foundation.UI.Controls;
    using LormeNix.Foundation.Utilities.Files;
    using LormeNix.Management.Common.UI.Properties;
    using LormeNix.Management.Diagnostics;

    using AdministrationResource = LormeNix.Administration.Resources.Resource;
    using FusionResource = LormeNix.Fusion.Resources.Resource;
    using NativeFileOperationMethods = Shared.Attachments.NativeFileOperationMethods;
    using Path = System.IO.Path;
    using Process = System.Diagnostics.Process;

    public sealed class AttachmentsViewModel : EmptyViewModel {
        #region Fields
        private bool _hasModifyPermission;
        private CompanyProfile _companyProfile;
        private CompanyProfileBlockRelation _companyProfileBlockRelation;
        private DirectoryInfoItem _currentDirectory;
        private IFileSystemInfoItem _selectedItem;
        /// <summary>
        /// Stays null when no attachment path is configured, which SetCurrentDirectory treats as
        /// "cannot find location".
        /// </summary>
        private string _organizationPath;
        private string _cannotFindAttachmentPathMessage;
        #endregion

        #region Commands
        private readonly DelegateCommand _browseAndCopyFilesCommand;
        private readonly DelegateCommand<IEnumerable> _deleteFilesCommand;
        private readonly DelegateCommand _selectedItemsChangedCommand;
        private readonly DelegateCommand<IFileSystemInfoItem> _openFileSystemInfoItemCommand;
        private readonly DelegateCommand _openAttachmentPathCommand;
        #endregion

        public AttachmentsViewModel() {
            // Each command's CanExecute reads the permission flag or CurrentDirectory, so the
            // setters of those properties must re-raise CanExecuteChanged.
            _browseAndCopyFilesCommand = new DelegateCommand(BrowseAndAddFiles, CanAddFiles);
            _deleteFilesCommand = new DelegateCommand<IEnumerable>(DeleteFiles, CanDeleteFiles);
            _selectedItemsChangedCommand = new DelegateCommand(SelectedItemsChanged);
            _openFileSystemInfoItemCommand = new DelegateCommand<IFileSystemInfoItem>(OpenFileSystemInfoItem, CanOpenFileSystemInfoItem);
            _openAttachmentPathCommand = new DelegateCommand(OpenAttachmentPath, CanOpenAttachmentPath);
        }
        #region Notification Properties
        /// <summary>
        /// The current directory within the parent directory.
        /// </summary>
        public DirectoryInfoItem CurrentDirectory {
            get { return _currentDirectory; }
            // Adding needs a non-null directory, so bound add and delete controls are re-evaluated
            // whenever the folder is replaced or cleared.
            set {
                Set(ref _currentDirectory, value, "CurrentDirectory");
                _browseAndCopyFilesCommand.RaiseCanExecuteChanged();
                _deleteFilesCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// The message to display when the company attachment path is unspecified or does not exist,
        /// or if it's not possible to create the new folder for the company.
        /// </summary>
        public string CannotFindAttachmentPathMessage {
            get { return _cannotFindAttachmentPathMessage; }
            set { Set(ref _cannotFindAttachmentPathMessage, value, "CannotFindAttachmentPathMessage"); }
        }
        /// <summary>
        /// Gets or sets the selected file system info item.
        /// </summary>
        public IFileSystemInfoItem SelectedItem {
            get {
                return _selectedItem;
            }
            set {
                // Notifies only when the reference actually changes, so assigning the same item
                // raises nothing.
                if (_selectedItem != value) {
                    _selectedItem = value;
                    OnPropertyChanged(() => SelectedItem);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance has modify permission.
        /// </summary>
        public bool HasModifyPermission {
            get { return _hasModifyPermission; }
            // Settable only through Initialize; all four permission-gated commands are refreshed
            // because each CanExecute reads this flag.
            private set {
                _hasModifyPermission = value;
                _browseAndCopyFilesCommand.RaiseCanExecuteChanged();
                _deleteFilesCommand.RaiseCanExecuteChanged();
                _openFileSystemInfoItemCommand.RaiseCanExecuteChanged();
                _openAttachmentPathCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Commands
        public ICommand BrowseAndCopyFilesCommand { get { return _browseAndCopyFilesCommand; } }
        public ICommand DeleteFilesCommand { get { return _deleteFilesCommand; } }
        public ICommand SelectedItemsChangedCommand { get { return _selectedItemsChangedCommand; } }
        public ICommand OpenFileSystemInfoItemCommand { get { return _openFileSystemInfoItemCommand; } }
        public ICommand OpenAttachmentPathCommand { get { return _openAttachmentPathCommand; } }
        #endregion

        /// <summary>
        /// Dereferences companyProfileBlockRelation.ConfigurationBlock.Organization only when an
        /// attachment path is configured. The organization folder is created here, so a failure
        /// sets CannotFindAttachmentPathMessage before SetCurrentDirectory runs.
        /// </summary>
        public void Initialize(CompanyProfile companyProfile, CompanyProfileBlockRelation companyProfileBlockRelation, bool hasModifyPermission) {
            _companyProfile = companyProfile;
            _companyProfileBlockRelation = companyProfileBlockRelation;
            HasModifyPermission = hasModifyPermission;
            string attachmentPath = ApplicationModel.SystemSetting.CompanyAttachmentPath;
            if (!string.IsNullOrWhiteSpace(attachmentPath)) {
                LormeNix.Common.IOrganization organization = _companyProfileBlockRelation.ConfigurationBlock.Organization;
                string organizationName = organization.Name;
                // For example, an organization named "North" that is a facility becomes "North ("
                // + FacilityText + ")"; an operating company keeps its plain name.
                if (organization.IsFacility) { organizationName += " (" + FusionResource.FacilityText + ")"; }
                else if (!organization.IsOperatingCompany) { organizationName += " (" + FusionResource.BusinessText + ")"; }
                // Characters that are invalid in a file name become '-', so "A/B" yields the
                // folder "A-B".
                organizationName = organizationName.ReplaceInvalidFileNameChars('-');
                _organizationPath = Path.Combine(attachmentPath, organizationName);
                CreateAttachmentDirectory(_organizationPath);
            }
        }

        public void SetCurrentDirectory() {
            // An existing message is kept, so a more specific error set earlier by
            // CreateAttachmentDirectory is not overwritten by the generic text.
            if (string.IsNullOrWhiteSpace(_companyProfile.CompanyId) || string.IsNullOrWhiteSpace(_organizationPath)) {
                if (string.IsNullOrEmpty(CannotFindAttachmentPathMessage)) {
                    CannotFindAttachmentPathMessage = AdministrationResource.CompanyProfile_AttachmentPath_Error_CannotFindLocation;
                }
                CurrentDirectory = null;
                return;
            }
            // The company id is sanitized the same way as the organization name, so the folder is
            // <attachment path>\<organization>\<company id>.
            string companyDirectoryPath = Path.Combine(_organizationPath, _companyProfile.CompanyId.ReplaceInvalidFileNameChars('-'));
            if (CreateAttachmentDirectory(companyDirectoryPath)) {
                // The directory item is rebuilt only when the path changes, so repeated calls keep
                // the current listing and selection.
                if (CurrentDirectory == null || CurrentDirectory.FullName != companyDirectoryPath) {
                    CannotFindAttachmentPathMessage = string.Empty;
                    CurrentDirectory = new DirectoryInfoItem(new DirectoryInfo(companyDirectoryPath), new ExtensionInfoManager(), true);
                    // Selects the first listed entry, or null when the folder is empty.
                    SelectedItem = CurrentDirectory.DirectoryListing.FirstOrDefault();
                }
            }
        }

        #region Add
        private bool CanAddFiles() {
            return _hasModifyPermission && CurrentDirectory != null;
        }

        private void BrowseAndAddFiles() {
            using (var fileDialog = new System.Windows.Forms.OpenFileDialog { Multiselect = true }) {
                System.Windows.Forms.DialogResult result = fileDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK) { AddFilesToCurrentDirectory(fileDialog.FileNames); }
            }
        }

        /// <summary>
        /// Files are copied one at a time; a missing target directory stops the loop so the
        /// remaining files are not attempted.
        /// </summary>
        private void AddFilesToCurrentDirectory(IEnumerable<string> filePaths) {
            if (CurrentDirectory != null) {
                foreach (string filePath in filePaths) {
                    try { AddFileToDirectory(CurrentDirectory.FullName, filePath); }
                    catch (DirectoryNotFoundException dirEx) {
                        MessageBoxEx.ShowErrorMessages(string.Format(FusionResource.Attachments_ErrorAddingFileFolder, filePath, CurrentDirectory.Name), new[] { dirEx.Message });
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// If the copy throws, ICA sessions get one retry through the client drive share. The
        /// message shown carries the original exception's text, not the retry's.
        /// </summary>
        private void AddFileToDirectory(string directoryPath, string filePath) {
            try { AddFileToDirectoryWithinTry(directoryPath, filePath); }
            catch (Exception ex) {
                // A failed copy is retried through the client drive share only in ICA sessions. If
                // SESSIONNAME is not set, the session is treated as not being an ICA session.
                if ((Environment.GetEnvironmentVariable("SESSIONNAME") ?? string.Empty).StartsWith("ICA")) {
                    try {
                        // For example, "C:\Docs\a.txt" takes 'C' from the first character and
                        // "\Docs\a.txt" from after the colon, giving "\\client\C$\Docs\a.txt".
                        string remotePath = string.Format(@"\\client{0}{1}${2}", Path.DirectorySeparatorChar, filePath.ElementAt(0), filePath.Substring((filePath.IndexOf(Path.VolumeSeparatorChar) + 1)));
                        AddFileToDirectoryWithinTry(directoryPath, remotePath);
                    }
                    catch (Exception) { MessageBoxEx.ShowErrorMessages(string.Format(FusionResource.Attachments_ErrorAddingFileFolder, filePath, CurrentDirectory.Name), new[] { ex.Message }); }
                }
                else { MessageBoxEx.ShowErrorMessages(string.Format(FusionResource.Attachments_ErrorAddingFileFolder, filePath, CurrentDirectory.Name), new[] { ex.Message }); }
            }
        }

        private void AddFileToDirectoryWithinTry(string directoryPath, string filePath) {
            var fileInfo = new FileInfo(filePath);
            // A source that does not exist is skipped silently without copying or refreshing.
            if (fileInfo != null && fileInfo.ExistsLogged("AddFileToDirectoryWithinTry")) {
                string destination = Path.Combine(directoryPath, fileInfo.Name);
                // Copying a file onto itself, such as picking one already in the folder, is
                // skipped; the comparison ignores case as Windows paths do.
                if (!string.Equals(filePath, destination, StringComparison.InvariantCultureIgnoreCase)) {
                    // AllDialogs shows the shell's progress and overwrite prompts, and DoNothing
                    // makes a user cancel return quietly instead of throwing.
                    FileSystem.CopyFile(filePath, destination, UIOption.AllDialogs, UICancelOption.DoNothing);
                    CurrentDirectory.RefreshDirectoryListing();
                }
            }
        }
        #endregion Add

        #region Delete
        /// <summary>
        /// If any selected entry is read-only, nothing is deleted and only an information message
        /// is shown. Otherwise all entries go to the recycle bin together. The listing is refreshed
        /// in both cases.
        /// </summary>
        private void DeleteFiles(IEnumerable selectedItems) {
            if (CurrentDirectory != null) {
                var fileSystemInfoItems = selectedItems.OfType<IFileSystemInfoItem>().ToList();
                if (fileSystemInfoItems.Any(f => f.IsReadOnly)) {
                    MessageBoxEx.ShowInformationMessage(FusionResource.Attachments_DeleteSystemAttachmentFolder);
                }
                else if (fileSystemInfoItems.Any()) { NativeFileOperationMethods.SendToRecycleBin(fileSystemInfoItems.Select(x => x.FullName)); }
                CurrentDirectory.RefreshDirectoryListing();
            }
        }

        /// <summary>
        /// Entries in the selection that are not IFileSystemInfoItem are ignored, so a selection
        /// holding only other objects disables delete.
        /// </summary>
        private bool CanDeleteFiles(IEnumerable selectedItems) {
            return _hasModifyPermission && selectedItems != null && selectedItems.OfType<IFileSystemInfoItem>().Any();
        }
        #endregion Delete

        /// <summary>
        /// Delete's availability depends on the selection passed as its parameter, so the view
        /// invokes this to make bound controls query CanExecute again.
        /// </summary>
        private void SelectedItemsChanged() {
            _deleteFilesCommand.RaiseCanExecuteChanged();
        }

        #region Open File
        /// <summary>
        /// Availability depends only on the permission flag, not on which item is passed.
        /// </summary>
        private bool CanOpenFileSystemInfoItem(IFileSystemInfoItem item) {
            return _hasModifyPermission;
        }

        private void OpenFileSystemInfoItem(IFileSystemInfoItem fileSystemInfoItem) {
            // Directory items do nothing; only FileInfoItem entries are opened.
            FileInfoItem fileInfoItem = fileSystemInfoItem as FileInfoItem;
            if (fileInfoItem != null) { OpenFile(fileInfoItem); }
        }

        private void OpenFile(FileInfoItem fileInfoItem) {
            // Process.Start with a file path opens it in its associated program; a Win32Exception,
            // such as a missing association, is reported, while other exceptions propagate.
            try { Process.Start(fileInfoItem.FullName); }
            catch (System.ComponentModel.Win32Exception ex) {
                MessageBoxEx.ShowErrorMessages(string.Format(Resources.Attachments_ErrorOpeningFile, fileInfoItem.Name), new[] { ex.Message });
            }
        }
        #endregion Open File

        #region Open Path
        private bool CanOpenAttachmentPath() {
            return _hasModifyPermission;
        }

        /// <summary>
        /// Opens the folder in the shell; with no current directory the command does nothing.
        /// </summary>
        private void OpenAttachmentPath() {
            if (CurrentDirectory != null) {
                try { Process.Start(CurrentDirectory.FullName); }
                catch (System.ComponentModel.Win32Exception ex) {
                    MessageBoxEx.ShowErrorMessages(string.Format(FusionResource.ErrorOpeningFolder, CurrentDirectory.FullName), new[] { ex.Message });
                }
            }
        }
        #endregion Open Path

        /// <summary>
        /// Returns true when the directory already exists or was created. On failure it stores a
        /// formatted message containing the exception text, clears CurrentDirectory, and returns
        /// false.
        /// </summary>
        private bool CreateAttachmentDirectory(string attachmentPath) {
            try {
                if (!FileSystemLogger.Directory.Exists(attachmentPath, "CreateAttachmentDirectory")) { FileSystemLogger.Directory.CreateDirectory(attachmentPath, "CreateAttachmentDirectory"); }
                return true;
            }
            catch (Exception ex) {
                string message;
                // DirectoryNotFoundException derives from IOException, so it is caught by the
                // IOException branch. PathTooLongException also derives from IOException, so it is
                // tested first.
                if (ex is PathTooLongException) { message = AdministrationResource.CompanyProfile_AttachmentPath_PathIsTooLong; }
                else if (ex is IOException || ex is DirectoryNotFoundException) { message = AdministrationResource.CompanyProfile_AttachmentPath_PathIsInvalidOrCannotBeAccessed; }
                else if (ex is UnauthorizedAccessException) { message = AdministrationResource.CompanyProfile_AttachmentPath_UserDoesNotHavePermissionToAccess; }
                else { message = AdministrationResource.CompanyProfile_AttachmentPath_GeneralError; }
                CannotFindAttachmentPathMessage = string.Format(message, ex.Message);
                CurrentDirectory = null;
                return false;
            }
        }
    }
}
