using System.IO;
using LormeNix.Admin.UI.Shared.Attachments;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Management.Common.UI;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    /// <summary>
    /// The view model of the attachments of a transaction or structure (the tract quotes screen
    /// shows it; files dropped on it are checked by the drag and drop validation, which hands each
    /// one here to be copied or moved into a folder of the listing).
    /// </summary>
    public class AttachmentsViewModel : EmptyViewModel
    {
        private readonly IExtensionInfoManager _extensionInfoManager;
        private DirectoryInfoItem _currentDirectory;

        public AttachmentsViewModel(IExtensionInfoManager extensionInfoManager)
        {
            _extensionInfoManager = extensionInfoManager;
        }

        /// <summary>
        /// The folder whose listing is shown.
        /// </summary>
        public DirectoryInfoItem CurrentDirectory
        {
            get => _currentDirectory;
            set => Set(ref _currentDirectory, value);
        }

        /// <summary>
        /// Files may be dropped on the listing when a folder is shown and the user may edit under
        /// the permission to move attachments.
        /// </summary>
        public bool CanMoveAttachments =>
            _currentDirectory != null &&
            (SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.MoveAttachments) & Privilege.Update) == Privilege.Update;

        /// <summary>
        /// Shows the attachments folder of the entity given (none for no entity or no folder).
        /// </summary>
        public void ReinitializeSource(IFileAttachable source)
        {
            CurrentDirectory = source == null ? null : AttachmentPathUpdater.CreateRootDirectoryInfo(source, _extensionInfoManager);
        }

        /// <summary>
        /// Copies (or moves) the file or folder at the source path into the target folder, under
        /// its own name; the shown folder lists it when it is the target. A source already in the
        /// target is left alone. File system errors reach the caller.
        /// </summary>
        public void AddItemToDirectory(string targetDirectoryPath, string sourcePath, bool move)
        {
            string name = Path.GetFileName(sourcePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            string destination = Path.Combine(targetDirectoryPath, name);
            if (string.Equals(Path.GetFullPath(sourcePath), Path.GetFullPath(destination), System.StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            IFileSystemInfoItem added;
            if (Directory.Exists(sourcePath))
            {
                if (move)
                {
                    Directory.Move(sourcePath, destination);
                }
                else
                {
                    CopyDirectory(sourcePath, destination);
                }

                added = new DirectoryInfoItem(new DirectoryInfo(destination), _extensionInfoManager, false);
            }
            else
            {
                if (move)
                {
                    File.Move(sourcePath, destination);
                }
                else
                {
                    File.Copy(sourcePath, destination, false);
                }

                added = new FileInfoItem(new FileInfo(destination), _extensionInfoManager);
            }

            if (_currentDirectory != null &&
                string.Equals(_currentDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar), targetDirectoryPath.TrimEnd(Path.DirectorySeparatorChar), System.StringComparison.OrdinalIgnoreCase))
            {
                _currentDirectory.AddItemToDirectoryListing(added);
            }
        }

        /// <summary>
        /// Reads the shown folder's listing again.
        /// </summary>
        public void RefreshDirectory()
        {
            _currentDirectory?.RefreshDirectoryListing();
        }

        private static void CopyDirectory(string sourcePath, string destinationPath)
        {
            Directory.CreateDirectory(destinationPath);
            foreach (string file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Combine(destinationPath, Path.GetFileName(file)), false);
            }

            foreach (string directory in Directory.GetDirectories(sourcePath))
            {
                CopyDirectory(directory, Path.Combine(destinationPath, Path.GetFileName(directory)));
            }
        }
    }
}
