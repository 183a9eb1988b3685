using System;
using System.Windows.Media;

namespace LormeNix.Admin.UI.Shared.Attachments
{
    /// <summary>
    /// A file or folder shown in an attachments list, with its display values precomputed.
    /// </summary>
    public interface IFileSystemInfoItem
    {
        #region Properties

        /// <summary>
        /// Last write time of the file or folder, which can be used for sorting or display.
        /// </summary>
        DateTime LastWriteTime { get; }

        /// <summary>
        /// Represents the icon associated with the file system
        /// item in string format (e.g., Word, Excel, JPEG, etc).
        /// </summary>
        ImageSource Icon { get; }

        /// <summary>
        /// Represents the name of the file or folder.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Represents the full path and name of the file or folder.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Represents the size of the file.  Note that for folders,
        /// the size is just an empty string.
        /// </summary>
        string Size { get; }

        /// <summary>
        /// Represents the type of the file.  For folders, this is
        /// typically just "File Folder".
        /// </summary>
        string TypeDescription { get; }

        /// <summary>
        /// True when the item cannot be edited, so edit actions should check it first.
        /// </summary>
        bool IsReadOnly { get; }
        #endregion
    }
}
