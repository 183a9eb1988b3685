namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// File Zipping
    /// </summary>
    public interface IZipFile
    {
        /// <summary>
        /// Creates a zip archive that contains the files and directories from the specified directory.
        /// </summary>
        void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName);

        /// <summary>
        /// Extracts all the files in the specified zip archive to a directory on the file system.
        /// </summary>
        void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName);
    }
}
