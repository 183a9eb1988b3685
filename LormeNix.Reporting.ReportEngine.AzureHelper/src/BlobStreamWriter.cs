using System;
using System.IO;
using LormeNix.Reporting.ReportEngine.Packaging;

namespace LormeNix.Reporting.ReportEngine.AzureHelper
{
    /// <summary>
    /// A stream that becomes a report output blob of an Azure target (named by the target's
    /// output folder). What is written is kept in memory and uploaded when the writer is disposed
    /// and again when the stream is closed, so a text or binary writer over the stream may flush
    /// its last bytes after the writer is disposed. Without overwrite, the blob's content is read
    /// first and the stream writes on after it.
    /// </summary>
    public sealed class BlobStreamWriter : IDisposable
    {
        private readonly UploadStream _stream;

        public BlobStreamWriter(AzureTargetConfiguration azureTarget, string blobName)
            : this(azureTarget, blobName, true)
        {
        }

        public BlobStreamWriter(AzureTargetConfiguration azureTarget, string blobName, bool overwrite)
        {
            _stream = new UploadStream(azureTarget, azureTarget.MakeReportOutputBlobName(blobName));
            if (!overwrite && StorageHelper.CheckBlobExists(azureTarget, azureTarget.MakeReportOutputBlobName(blobName)))
            {
                byte[] existing = StorageHelper.DownloadBytes(azureTarget, azureTarget.MakeReportOutputBlobName(blobName));
                _stream.Write(existing, 0, existing.Length);
            }
        }

        public Stream Stream { get { return _stream; } }

        /// <summary>
        /// Uploads what was written so far; the stream stays open. Disposing more than once is
        /// harmless.
        /// </summary>
        public void Dispose()
        {
            _stream.Upload();
        }

        private sealed class UploadStream : MemoryStream
        {
            private readonly AzureTargetConfiguration _azureTarget;
            private readonly string _blobName;
            private bool _changed = true;

            internal UploadStream(AzureTargetConfiguration azureTarget, string blobName)
            {
                _azureTarget = azureTarget;
                _blobName = blobName;
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                base.Write(buffer, offset, count);
                _changed = true;
            }

            public override void WriteByte(byte value)
            {
                base.WriteByte(value);
                _changed = true;
            }

            internal void Upload()
            {
                if (!_changed || !CanRead)
                    return;
                StorageHelper.UploadBytes(_azureTarget, _blobName, ToArray());
                _changed = false;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                    Upload();
                base.Dispose(disposing);
            }
        }
    }
}
