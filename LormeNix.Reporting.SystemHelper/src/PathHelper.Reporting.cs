using System;
using System.Collections.Generic;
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

        /// <summary>The folder path with a directory separator at its end.</summary>
        public static string EnsureDirectoryPathEndsInSeparator(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            char last = path[path.Length - 1];
            return last == System.IO.Path.DirectorySeparatorChar || last == System.IO.Path.AltDirectorySeparatorChar ? path : path + System.IO.Path.DirectorySeparatorChar;
        }

        /// <summary>Whether the text is a path (rooted or relative) with no character a path may not hold.</summary>
        public static bool IsValidPath(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0) return false;
            try
            {
                System.IO.Path.GetFullPath(path);
                return System.IO.Path.GetFileName(path).IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0;
            }
            catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is System.IO.PathTooLongException)
            {
                return false;
            }
        }

        /// <summary>The path relative to the program folder where it lies beneath it; else the path as given.</summary>
        public static string MakeRelativeToProgramFolder(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            string folder = EnsureDirectoryPathEndsInSeparator(ProgramFolder);
            return path.StartsWith(folder, StringComparison.OrdinalIgnoreCase) ? path.Substring(folder.Length) : path;
        }

        /// <summary>Lets the user choose a folder, starting at the given one; false where the user cancels.</summary>
        public static bool BrowseForFolder(string prompt, ref string folderPath)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = prompt, SelectedPath = folderPath ?? string.Empty })
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return false;
                folderPath = dialog.SelectedPath;
                return true;
            }
        }

        /// <summary>Lets the user choose a file as the dialog data says; false where the user cancels.</summary>
        public static bool SelectFile(OpenFileDialogData dialogData, ref string fileName)
        {
            Microsoft.Win32.OpenFileDialog dialog = CreateDialog(dialogData, false);
            if (!string.IsNullOrEmpty(fileName)) dialog.FileName = fileName;
            if (dialog.ShowDialog() != true) return false;
            fileName = dialog.FileName;
            return true;
        }

        /// <summary>Lets the user choose files as the dialog data says, added to the list; false where the user cancels.</summary>
        public static bool SelectFiles(OpenFileDialogData dialogData, ICollection<string> fileNames)
        {
            Microsoft.Win32.OpenFileDialog dialog = CreateDialog(dialogData, dialogData.AllowMultiSelect);
            if (dialog.ShowDialog() != true) return false;
            foreach (string fileName in dialog.FileNames) fileNames.Add(fileName);
            return true;
        }

        private static Microsoft.Win32.OpenFileDialog CreateDialog(OpenFileDialogData dialogData, bool multiselect)
        {
            return new Microsoft.Win32.OpenFileDialog
            {
                InitialDirectory = dialogData.InitialFolder ?? string.Empty,
                Title = dialogData.Title ?? string.Empty,
                Filter = dialogData.Filter ?? string.Empty,
                Multiselect = multiselect,
            };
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
