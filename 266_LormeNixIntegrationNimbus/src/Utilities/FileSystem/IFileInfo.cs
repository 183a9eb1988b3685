using System;

namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Mockable for IO.FileInfo, so file handling can be tested without touching disk.
    /// </summary>
    public interface IFileInfo
    {
        /// <summary>
        /// Gets the full path of the directory or file.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Gets a value indicating whether a file exists. 
        /// </summary>
        bool Exists { get; }

        /// <summary>
        /// Gets the parent directory
        /// </summary>
        IDirectoryInfo Directory { get; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the time, in coordinated universal time (UTC), when the current file or directory was last written to, truncated to whole seconds.
        /// </summary>
        DateTime LastWriteTimeUtc { get; }

        /// <summary>
        /// Opens a file in the specified mode with read, write, or read/write access and no sharing.
        /// </summary>
        System.IO.FileStream Open(System.IO.FileMode open, System.IO.FileAccess read);

        /// <summary>
        /// Deletes a file.
        /// </summary>
        void Delete();

        /// <summary>
        /// Moves the file to a new destination path.
        /// </summary>
        void MoveTo(string destinationPath);
    }
}
