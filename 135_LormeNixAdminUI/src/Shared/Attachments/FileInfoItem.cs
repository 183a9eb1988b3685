using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using LormeNix.Management.Common.UI;

namespace LormeNix.Admin.UI.Shared.Attachments
{
    /// <summary>
    /// A file in an attachments list, with the description and icon of its kind.
    /// </summary>
    public class FileInfoItem : IFileSystemInfoItem
    {
        private readonly FileInfo _file;
        private readonly string _typeDescription;
        private readonly ImageSource _icon;

        public FileInfoItem(FileInfo file, IExtensionInfoManager extensionInfoManager)
        {
            _file = file;
            extensionInfoManager.GetExtensionInfo(file.FullName, out _typeDescription, out _icon);
        }

        public DateTime LastWriteTime => _file.LastWriteTime;

        public ImageSource Icon => _icon;

        /// <summary>
        /// Setting it renames the file on disk.
        /// </summary>
        public string Name
        {
            get { return _file.Name; }
            set { _file.MoveTo(Path.Combine(_file.DirectoryName, value)); }
        }

        public string FullName => _file.FullName;

        /// <summary>
        /// The size in whole kilobytes, rounded up (a file explorer's form).
        /// </summary>
        public string Size => string.Format(CultureInfo.CurrentCulture, "{0:N0} KB", Math.Ceiling(_file.Length / 1024.0));

        public string TypeDescription => _typeDescription;

        public bool IsReadOnly => _file.IsReadOnly;
    }
}
