using System;
using System.IO;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class PathHelper
    {
        private const string _htmlImageDirectorySuffix = "_files";

        /// <summary>
        /// The folder that holds an HTML file's images: beside the file, named after it with
        /// "_files", as browsers save pages. Relative gives the folder's name alone, as the page
        /// refers to it.
        /// </summary>
        public static string GetHtmlImageDirectory(string htmlFilePath, bool relative = false)
        {
            string folderName = Path.GetFileNameWithoutExtension(htmlFilePath) + _htmlImageDirectorySuffix;
            return relative ? folderName : Path.Combine(Path.GetDirectoryName(htmlFilePath) ?? string.Empty, folderName);
        }

        /// <summary>
        /// A path written as a URL: forward slashes, and the characters a URL can't hold escaped.
        /// </summary>
        public static string EncodePathAsUrl(this string path)
        {
            return Uri.EscapeUriString(path.Replace('\\', '/')).Replace("#", "%23");
        }

        /// <summary>
        /// Copies a folder with its files and subfolders; false when the source is missing.
        /// </summary>
        public static bool TryCopyDirectory(string sourcePath, string destinationPath)
        {
            if (!Directory.Exists(sourcePath))
            {
                return false;
            }
            Directory.CreateDirectory(destinationPath);
            foreach (string file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Combine(destinationPath, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(sourcePath))
            {
                TryCopyDirectory(folder, Path.Combine(destinationPath, Path.GetFileName(folder)));
            }
            return true;
        }
    }
}
