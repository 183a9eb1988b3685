/*
 * Implements IFileHandler over Azure blob storage, with every call working against the one
 * AzureTargetConfiguration given at construction. Exists, ReadAllText, WriteAllText, both
 * CopyToTarget overloads, Delete and GetStreamReader first turn the file name into a blob name
 * with MakeReportOutputBlobName and then hand the work to StorageHelper. GetStreamWriter and
 * GetStreamGenerator instead pass the name as given into a BlobStreamWriter, either wrapped in the
 * nested BlobWriter or inside a OneBlobStreamGen, so that closing the returned object also
 * releases the blob stream.
 */
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.AzureHelper;
using LormeNix.Reporting.ReportEngine.Core.Render;
using LormeNix.Reporting.ReportEngine.Packaging;
using LormeNix.Reporting.ReportEngine.Core;
using System.IO;

namespace LormeNix.Reporting.ReportEngine.AzureConnector
{   
	class AzureFileHandler : IFileHandler
	{
		#region Data
		#region Private
        /// <summary>
        /// Shared by every call; it supplies both the blob naming and the storage settings that
        /// StorageHelper receives.
        /// </summary>
        private readonly AzureTargetConfiguration _azureTarget;
        #endregion
		#endregion Data

		#region Constructor(s)
        public AzureFileHandler ( AzureTargetConfiguration azureTarget )
        {
            _azureTarget = azureTarget;
        }
		#endregion Constructor(s)

		#region Operations
		#region Public

		#region ICommonFileHandler members
        /// <summary>
        /// The check is made on the mapped blob name, so the answer refers to a blob, not a local
        /// file.
        /// </summary>
        public bool Exists(string targetFile)
        {
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(targetFile);

            return StorageHelper.CheckBlobExists(_azureTarget, blobTargetName );
        }

        public string ReadAllText(string sourceFile)
        {
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(sourceFile);
 
            return StorageHelper.DownloadBlobContents ( _azureTarget, blobTargetName );
        }
        public void WriteAllText(string targetFile, string contents)
        {
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(targetFile);

            StorageHelper.UploadTextContentToBlob ( _azureTarget, blobTargetName, contents );
        }
        /// <summary>
        /// Copies between two mapped blob names; what happens to an existing target is left to
        /// StorageHelper.CopyBlobContents.
        /// </summary>
        public void CopyToTarget(string sourceFile, string targetFile)
        {
            string blobSourceName = _azureTarget.MakeReportOutputBlobName(sourceFile);
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(targetFile);

            StorageHelper.CopyBlobContents(_azureTarget, blobSourceName, blobTargetName);
        }
        public void CopyToTarget(string sourceFile, string targetFile, bool overwrite)
        {
             string blobSourceName = _azureTarget.MakeReportOutputBlobName(sourceFile);
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(targetFile);

            // With overwrite set, an existing target is deleted first so the copy lands on a fresh
            // blob; with overwrite false nothing is removed and the copy is still attempted.
            if ( overwrite && StorageHelper.CheckBlobExists ( _azureTarget, blobTargetName ) )
            {
                StorageHelper.DeleteBlob(_azureTarget, blobTargetName);
            }
            StorageHelper.CopyBlobContents(_azureTarget, blobSourceName, blobTargetName);
        }
        public void Delete(string targetFile)
        {
            string blobTargetName = _azureTarget.MakeReportOutputBlobName(targetFile);
            StorageHelper.DeleteBlob(_azureTarget, blobTargetName );            
        }

        public StreamReader GetStreamReader(string sourceFile)
        {
            string blobSourceName = _azureTarget.MakeReportOutputBlobName(sourceFile);

            return StorageHelper.CreateBlobStreamReader(_azureTarget, blobSourceName);
        }

        public StreamWriter GetStreamWriter(string targetFile, bool appendToTarget)
        {
            // The flag is inverted before it reaches BlobStreamWriter, so appendToTarget false
            // passes true as its third argument.
            return new BlobWriter(new BlobStreamWriter(_azureTarget, targetFile, !appendToTarget));
        }

        public IStreamGen GetStreamGenerator ( 
            string targetFile, 
            bool overwrite,
            IPageItemRasterizer pageItemRasterizer )
        {
            // As in GetStreamWriter, the name reaches the generator without going through
            // MakeReportOutputBlobName.
            return new OneBlobStreamGen(_azureTarget, targetFile, overwrite, pageItemRasterizer); 
        }
        #endregion

		#endregion
		#endregion Operations

        #region BlobWriter Inner Class

        /// <summary>
        /// Exposes the BlobStreamWriter's stream as a StreamWriter and ties their lifetimes, so
        /// closing or disposing the returned writer also disposes the BlobStreamWriter that owns
        /// the stream.
        /// </summary>
        private sealed class BlobWriter : StreamWriter
        {
            private BlobStreamWriter _blobStream;

            internal BlobWriter ( BlobStreamWriter blobStream )
                : base ( blobStream.Stream )
            {
                _blobStream = blobStream;
            }

            public override void Close()
            {
                // The blob writer is disposed before the base writer runs its own close.
                _blobStream.Dispose();
                base.Close();
            }

            protected override void Dispose(bool disposing)
            {
                _blobStream.Dispose();
                base.Dispose(disposing);
            }
        }
        #endregion BlobWriter Inner Class
    }
}
