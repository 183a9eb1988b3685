using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Media;
using LormeNix.Management.Common.UI;

namespace LormeNix.Admin.UI.Shared.Attachments
{
    /// <summary>
    /// A folder in an attachments list: its subfolders and files as read from disk (on first use and
    /// on each refresh), and the attachment folders added beneath it. A system attachment folder (a
    /// root, or an attachment folder added beneath one) is read-only.
    /// </summary>
    public class DirectoryInfoItem : IFileSystemInfoItem
    {
        private readonly DirectoryInfo _directory;
        private readonly IExtensionInfoManager _extensionInfoManager;
        private readonly List<IFileSystemInfoItem> _addedItems = new List<IFileSystemInfoItem>();
        private ObservableCollection<IFileSystemInfoItem> _directoryListing;

        public DirectoryInfoItem(DirectoryInfo directory, IExtensionInfoManager extensionInfoManager, bool isReadOnly)
        {
            _directory = directory;
            _extensionInfoManager = extensionInfoManager;
            IsReadOnly = isReadOnly;
        }

        public ObservableCollection<IFileSystemInfoItem> DirectoryListing
        {
            get
            {
                if (_directoryListing == null)
                {
                    RefreshDirectoryListing();
                }

                return _directoryListing;
            }
        }

        public DateTime LastWriteTime => _directory.LastWriteTime;

        public ImageSource Icon => _extensionInfoManager.FolderIcon;

        /// <summary>
        /// Setting it renames the folder on disk.
        /// </summary>
        public string Name
        {
            get { return _directory.Name; }
            set { _directory.MoveTo(Path.Combine(_directory.Parent.FullName, value)); }
        }

        public string FullName => _directory.FullName;

        public string Size => string.Empty;

        public string TypeDescription => _extensionInfoManager.FolderTypeDescription;

        public bool IsReadOnly { get; }

        /// <summary>
        /// Reads the folder's subfolders and files again, and keeps the attachment folders added
        /// beneath it.
        /// </summary>
        public void RefreshDirectoryListing()
        {
            if (_directoryListing == null)
            {
                _directoryListing = new ObservableCollection<IFileSystemInfoItem>();
            }

            var listing = _directoryListing;
            listing.Clear();
            _directory.Refresh();
            if (_directory.Exists)
            {
                foreach (var subdirectory in _directory.GetDirectories())
                {
                    listing.Add(new DirectoryInfoItem(subdirectory, _extensionInfoManager, false));
                }

                foreach (var file in _directory.GetFiles())
                {
                    listing.Add(new FileInfoItem(file, _extensionInfoManager));
                }
            }

            foreach (var item in _addedItems)
            {
                listing.Add(item);
            }
        }

        /// <summary>
        /// Shows the item (an attachment folder kept elsewhere) in this folder's listing.
        /// </summary>
        public void AddItemToDirectoryListing(IFileSystemInfoItem item)
        {
            _addedItems.Add(item);
            DirectoryListing.Add(item);
        }
    }
}
