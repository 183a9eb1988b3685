using System;
using System.IO;

namespace Daldaren.Shared
{
    /// <summary>
    /// Paths kept relative to a folder of the installation (settings, programs).
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// The path relative to folder when it lies under it, else the path as given.
        /// </summary>
        public static string ConvertAbsoluteToRelative(string path, string folder)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(folder) || !Path.IsPathRooted(path))
                return path;
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length) : path;
        }

        /// <summary>
        /// The path under folder when it is relative, else the path as given.
        /// </summary>
        public static string ConvertRelativeToAbsolute(string path, string folder)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || string.IsNullOrEmpty(folder))
                return path;
            return Path.GetFullPath(Path.Combine(folder, path));
        }
    }
}
