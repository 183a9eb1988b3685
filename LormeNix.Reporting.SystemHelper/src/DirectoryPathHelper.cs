using System;
using System.IO;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Makes a folder for a trial (whether a place can be written to) and, when disposed, removes
    /// again the folders it made, if they are still empty.
    /// </summary>
    public sealed class DirectoryPathHelper : IDisposable
    {
        private readonly string _directoryPath;
        private string _firstCreatedDirectory;

        public DirectoryPathHelper(string directoryPath)
        {
            _directoryPath = directoryPath;
        }

        /// <summary>True when the folder exists or could be made.</summary>
        public bool TryCreateDirectory()
        {
            if (string.IsNullOrWhiteSpace(_directoryPath))
            {
                return false;
            }
            try
            {
                string missing = null;
                for (var folder = new DirectoryInfo(_directoryPath); folder != null && !folder.Exists; folder = folder.Parent)
                {
                    missing = folder.FullName;
                }
                Directory.CreateDirectory(_directoryPath);
                _firstCreatedDirectory = missing;
                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is ArgumentException || exception is NotSupportedException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (_firstCreatedDirectory != null && Directory.Exists(_firstCreatedDirectory)
                && Directory.GetFiles(_firstCreatedDirectory, "*", SearchOption.AllDirectories).Length == 0)
            {
                Directory.Delete(_firstCreatedDirectory, true);
            }
            _firstCreatedDirectory = null;
        }
    }
}
