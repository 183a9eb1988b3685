namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Mockable for IO.Directory
    /// </summary>
    public interface IDirectory
    {
        /// <summary>
        /// Creates all directories and subdirectories in the specified path unless they already exist.
        /// </summary>
        IDirectoryInfo CreateDirectory(string path);

        /// <summary>
        /// Deletes an empty directory from a specified path.<param name="recursive">To indicate whether to remove directories, subdirectories, and files in path.</param>
        /// </summary>
        void Delete(string path, bool recursive);

        /// <summary>
        /// Returns the file names of files in a specified directory
        /// </summary>
        string[] GetFiles(string directory, string searchPattern);
    }
}
