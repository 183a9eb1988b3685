/*
 * Gives report rendering one output stream backed by a single blob, whose BlobStreamWriter is
 * created in the constructor. Callers use the raw stream, or text and binary writers that are
 * created lazily over that same stream, along with the rasterizer passed in. CloseMainStream,
 * which also runs on dispose, closes whichever writers were handed out and otherwise disposes the
 * blob writer itself.
 */
using System;
using System.IO;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.AzureHelper;

namespace LormeNix.Reporting.ReportEngine.AzureConnector
{   
    public class OneBlobStreamGen : BaseDisposable, IStreamGen
    {
        #region Data
        #region Private
        /// <summary>
        /// Taken from the blob writer at construction and never cleared by CloseMainStream, so
        /// GetStream keeps returning it afterwards.
        /// </summary>
        private Stream _stream;
        private string _blobName;
        private bool _overwrite;
        private IPageItemRasterizer _pageRenderer;
        private BlobStreamWriter _blobWriter;
        private AzureTargetConfiguration _azureTarget;
        private StreamWriter _textWriter;
        private BinaryWriter _binaryWriter;

        #endregion
        #endregion Data

        #region Constructor(s)
        public OneBlobStreamGen(AzureTargetConfiguration azureTarget, 
            string blobName, 
            bool overwrite, 
            IPageItemRasterizer pageRenderer )
        {
            _azureTarget = azureTarget;
            _blobName = blobName;
            _overwrite = overwrite;
            _pageRenderer = pageRenderer;

            _blobWriter = new BlobStreamWriter(azureTarget, blobName);
            _stream = _blobWriter.Stream;
        }
        #endregion Constructor(s)

        #region IStreamGen Members

        public void CloseMainStream()
        {
            // Closing a StreamWriter or BinaryWriter also closes the stream beneath it, so once
            // either writer exists the blob writer is only dropped here, not disposed.
            bool disposeOfBlobWriter = true;

	        if (_textWriter != null)
	        {
		        _textWriter.Close();
		        _textWriter = null;
                disposeOfBlobWriter = false;
	        }

	        if (_binaryWriter != null)
	        {
		        _binaryWriter.Close();
		        _binaryWriter = null;
                disposeOfBlobWriter = false;
	        }

	        // Example: if only GetStream was used, both writers are null, the flag stays true and
	        // the blob writer is disposed; a second call finds every field null and does nothing.
	        if (_blobWriter != null)
	        {
                if (disposeOfBlobWriter)
                {
		            _blobWriter.Dispose ();
                }
		        _blobWriter = null;
	        }
        }

        public Stream GetStream()
        {
            return _stream;
        }

        public TextWriter GetTextWriter()
        {
            if (_textWriter == null)
            {
                // Created on the first request and reused afterwards; it writes into the same
                // stream as the binary writer.
                _textWriter = new StreamWriter(_stream);
            }
            return _textWriter;
        }

        public BinaryWriter GetBinaryWriter()
        {
            if (_binaryWriter == null)
            {
                _binaryWriter = new BinaryWriter(_stream);
            }
            return _binaryWriter;
        }

        public Stream GetIOStream(out string relativeName, string extension)
        {
            // Only the single main blob stream is offered, so asking for an extra named stream
            // always throws.
            throw new NotSupportedException();
        }

        public IPageItemRasterizer GetPageItemRasterizer()
        {
            return _pageRenderer;
        }

        #endregion

        #region BaseDisposable Overrides

        protected override void DisposeOfManagedResources()
        {
            // Disposal takes the same close path, so after CloseMainStream has already run it
            // finds nothing left to close.
            CloseMainStream();
        }
        #endregion

    }
}
