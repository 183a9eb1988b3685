namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Abstraction class for File.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Copies an existing file to a new file.
        /// </summary>
        void Copy(string sourceFileName, string destFileName, bool overwrite);

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        void Delete(string path);

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        void Move(string sourceFileName, string destFileName);

        /// <summary>
        /// Creates or overwrites the file at the path and returns a stream that the caller must
        /// dispose.
        /// </summary>
        IFileStream Create(string path);

        /// <summary>
        /// Reports whether a file exists at the path.
        /// </summary>
        bool Exists(string path);
    }
}
