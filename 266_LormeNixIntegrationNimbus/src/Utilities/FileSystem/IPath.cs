namespace LormeNix.Integration.Nimbus.Utilities.FileSystem
{
    /// <summary>
    /// Behaviour of a class that performs operations (such as concatenating two strings together) on System.String instances
    /// that contain file or directory path information in a cross-platform manner.
    /// </summary>
    public interface IPath
    {
        /// <summary>
        /// Returns a path string by combining one or more strings.
        /// </summary>
        string Combine(params string[] paths);
        
        /// <summary>
        /// Returns the directory information for the specified path string.
        /// </summary>
        string GetDirectoryName(string path);

        /// <summary>
        /// Returns the file name and extension of the specified path string.
        /// </summary>
        string GetFileName(string path);
        
        /// <summary>
        /// Returns the file name (without extension).
        /// </summary>
        string GetFileNameWithoutExtension(string path);

        /// <summary>
        /// Gets the file system path for a temporary directory.
        /// </summary>
        string GetTempPath();

        /// <summary>
        /// Gets the character used to separate directory levels in a path string that reflects a hierarchical file system organisation.
        /// </summary>
        char DirectorySeparatorChar { get; }
    }
}
