using System;
using System.IO;
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace BelvoDex.Gateways.Designer.Client.Common
{
    /// <summary>
    /// An implementation of the IFileConfig which accepts a path to the real file
    /// </summary>
    public class RealFileConfig : IFileConfig
    {
        /// <summary>
        /// FileInfo caches its state when first read, so Exists may not reflect later changes on
        /// disk.
        /// </summary>
        private readonly FileInfo _fileInfo;

        public string FilePath { get; }

        public bool Exists => _fileInfo.Exists;

        public string FileName => _fileInfo.Name;

        /// <summary>
        /// Extension without the leading dot. For example, "a.pdf" gives "pdf".
        /// </summary>
        public string Extension => _fileInfo.Extension.TrimStart(new char[]{'.'});

        /// <summary>
        /// Each read opens a new FileStream, which the caller must dispose. It throws if the file
        /// is missing.
        /// </summary>
        public Stream Stream => new FileStream(FilePath, FileMode.Open, FileAccess.Read);

        public RealFileConfig(string filePath)
        {
            FilePath = filePath;

            _fileInfo = new FileInfo(FilePath);
        }
    }
}
