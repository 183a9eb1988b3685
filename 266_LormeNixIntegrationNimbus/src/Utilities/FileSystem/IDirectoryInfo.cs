using System.Collections.Generic;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Mockable for IO.DirectoryInfo
    /// </summary>
    public interface IDirectoryInfo
    {
        /// <summary>
        /// Gets the full path of the directory
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets the name of this directory.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Deletes the directory and its contents.
        /// </summary>
        void Delete(bool recursive);

        /// <summary>
        /// Gets the directories.
        /// </summary>
        IEnumerable<IDirectoryInfo> GetDirectories();

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="searchPattern">The search pattern.</param>
        IEnumerable<IFileInfo> GetFiles(string searchPattern);

        /// <summary>
        /// Gets the files.
        /// </summary>
        IEnumerable<IFileInfo> GetFiles();
    }
}
