using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Paths of the program folder (where the suite's assemblies stand) and file-name rules.
    /// </summary>
    public static partial class PathHelper
    {
        private static readonly char[] _invalidFileNameChars = Path.GetInvalidFileNameChars().Union(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();

        public static string ProgramFolder => Path.GetDirectoryName(typeof(PathHelper).Assembly.Location);

        public static string DocumentsFolder => Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        public static string PicturesFolder => Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public static string ProgramFilesFolder => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

        /// <summary>A relative path is taken from the program folder.</summary>
        public static string ResolveProgramFolderRelativePath(string path)
        {
            return Path.GetFullPath(Path.IsPathRooted(path) ? path : Path.Combine(ProgramFolder, path));
        }

        public static string ResolveAssemblyPath(string assemblyFileName)
        {
            return ResolveProgramFolderRelativePath(assemblyFileName);
        }

        public static string ResolveAssemblyPath(Assembly assembly)
        {
            return assembly.Location;
        }

        public static string CheckInitialDirectory(string path, string fallback)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path) ? path : fallback;
        }

        public static bool IsValidFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(_invalidFileNameChars) < 0;
        }

        /// <summary>
        /// Replaces each character not allowed in a file name by '_'; true when any was replaced.
        /// </summary>
        public static bool ReplaceInvalidFileNameCharacters(this string fileName, out string safeFileName)
        {
            safeFileName = fileName;
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(_invalidFileNameChars) < 0)
                return false;
            safeFileName = new string(fileName.Select(c => _invalidFileNameChars.Contains(c) ? '_' : c).ToArray());
            return true;
        }

        public static bool ReplaceInvalidFileNameCharacters(string fileName, ref string safeFileName, char replacement = '_')
        {
            bool replaced = ReplaceInvalidFileNameCharacters(fileName, out string result);
            if (replaced)
                safeFileName = result.Replace('_', replacement);
            return replaced;
        }
    }
}
