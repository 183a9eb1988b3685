using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// A submittal package.
    /// </summary>
    [Serializable]
    public sealed class SubmittalPackage : Observable, IDisposable
    {
        #region Private Fields

        private string _filePath;

        private readonly bool _isTempFile;

        private Stream _dataStream;
        private bool _isDisposed;

        #endregion

        #region Construction

        /// <summary>
        /// The file behind the path is opened only when DataStream is first read; with isTempFile
        /// true, Dispose deletes it.
        /// </summary>
        public SubmittalPackage(string filePath, bool isTempFile)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException(@"Cannot be null or all whitespace", "filePath");
            }
            _filePath = filePath;
            _isTempFile = isTempFile;
        }

        /// <summary>
        /// A stream-backed package has no file path and never deletes anything on Dispose.
        /// </summary>
        public SubmittalPackage(Stream dataStream)
        {
            _dataStream = dataStream ?? throw new ArgumentNullException("dataStream");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the path to the save file (may be empty/null if this package came from/will be sent to a pure stream).
        /// </summary>
        public string FilePath => _filePath;

        /// <summary>
        /// Gets whether the save package is a temporary file (<see cref="FilePath"/>) that can be deleted when we are done with it.
        /// </summary>
        public bool IsTempFile => _isTempFile;

        /// <summary>
        /// Gets the save package data stream.
        /// </summary>
        public Stream DataStream
        {
            get
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException("SubmittalPackage");
                }

                // Opens the file lazily on first access and caches the stream, so every later read
                // gets the same stream and position.
                if (_dataStream == null)
                {
                    _dataStream = File.OpenRead(_filePath);
                }
                return _dataStream;
            }
        }

        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Cleanup failures are swallowed so Dispose never throws, and the fields are cleared in
        /// finally so a second Dispose does nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void Dispose()
        {
            _isDisposed = true;
            try
            {
                _dataStream?.Dispose();
            }
            catch { }
            finally
            {
                _dataStream = null;
            }
            // The path is cleared after the delete attempt whether it succeeds or not, so the
            // delete is tried only once.
            if (_filePath != null && _isTempFile)
            {
                try
                {
                    File.Delete(_filePath);
                }
                catch { }
                finally
                {
                    _filePath = null;
                }
            }
        }

        #endregion
    }
}
