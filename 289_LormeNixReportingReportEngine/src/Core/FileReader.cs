using System;
using System.IO;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Provides logic for reading a file.
    /// </summary>
    public abstract class FileReader : IDisposable
    {
        #region Member Variables
        bool _fileExist;
        FileStream _readerStream;
        string _fileName;
        #endregion

        #region Public Methods
        /// <summary>
        /// Reads the file if it exists.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public FileReader(string fileName)
        {
            // Read is called from this base constructor, before a derived constructor's body runs,
            // so Read overrides must not depend on fields set there.
            _fileName = fileName;
            this.GetReaderStream();
            // A missing file is not an error: FileExist becomes false and Read is never called.
            _fileExist = _readerStream != null;
            if (_fileExist)
            {
                try
                {
                    Read();
                }
                finally
                {
                    // The stream is closed right after Read, so ReaderStream is non-null only while
                    // Read runs.
                    _readerStream.Close();
                    _readerStream.Dispose();
                    _readerStream = null;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the file exists.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the file exists; otherwise, <c>false</c>.
        /// </value>
        public bool FileExist
        {
            get { return _fileExist; }
        }

        /// <summary>
        /// Gets the reader stream.
        /// </summary>
        /// <value>The reader stream.</value>
        protected System.IO.FileStream ReaderStream
        {
            get { return _readerStream; }
        }
        #endregion

        #region Abstract Methods
        protected abstract void Read();
        #endregion

        #region Internal Methods
        void GetReaderStream()
        {
            FileInfo fileInfo = new FileInfo(_fileName);
            _readerStream = null;
            if (fileInfo.Exists)
            {
                _readerStream = fileInfo.Open(FileMode.Open, FileAccess.Read);
            }
        }

        /// <summary>
        /// The constructor normally closes the stream already, so this usually has nothing left to
        /// release.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing && _readerStream != null)
            {
                _readerStream.Close();
                _readerStream.Dispose();
                _readerStream = null;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
