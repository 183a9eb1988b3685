using System;
using System.IO;
using System.Linq;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class PathHelper
    {
        private static readonly char[] _invalidPathChars = Path.GetInvalidPathChars().Union(new[] { '*', '?', '"', '<', '>', '|' }).ToArray();

        /// <summary>
        /// Replaces each character not allowed in a folder path by '_' (separators and the drive
        /// colon stay); true when any was replaced.
        /// </summary>
        public static bool ReplaceInvalidPathCharacters(string path, out string safePath)
        {
            safePath = path;
            if (string.IsNullOrEmpty(path) || path.IndexOfAny(_invalidPathChars) < 0)
                return false;
            safePath = new string(path.Select(c => _invalidPathChars.Contains(c) ? '_' : c).ToArray());
            return true;
        }

        /// <summary>
        /// What a file selection dialog opens with: its first folder, title, file-type filter and
        /// whether several files may be chosen (an input parameter that names files keeps one).
        /// </summary>
        [Serializable]
        public class OpenFileDialogData
        {
            public OpenFileDialogData(string initialFolder, string title, string filter, bool allowMultiSelect)
            {
                InitialFolder = initialFolder;
                Title = title;
                Filter = filter;
                AllowMultiSelect = allowMultiSelect;
            }

            public string InitialFolder { get; }

            public string Title { get; }

            public string Filter { get; }

            public bool AllowMultiSelect { get; }
        }
    }
}
