using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.FileLeaseManager;
using BelvoDex.Gateways.Designer.Client.Import;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.Integration.Nimbus
{
    /// <summary>
    /// Handles all the model file download and local file clean up.
    /// </summary>
    internal sealed class ModelFileManager
    {
        private readonly IBelvoDexImport _cloudImporter;
        private readonly IBelvoDexFileLeaseManager _cloudLockManager;
        private readonly IArchiveManager _archiveManager;
        private readonly IFileUtilities _fileUtilities;
        private readonly IFile _file;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="clientManager">The belvodex client manager.</param>
        public ModelFileManager(BelvoDexClientManager clientManager)
        {
            _cloudImporter = clientManager.GetOpticsImporter();
            _cloudLockManager = clientManager.GetFileLeaseManager();
            _archiveManager = new ArchiveManager();
            _fileUtilities = new FileUtilities();
            _file = new FileWrapper();
        }

        /// <summary>
        /// Call to release lock before closing JobPortal.
        /// </summary>
        public async Task ReleaseLock(SalesItem salesItem, IJobPortalEx jobPortal)
        {
            if (salesItem != null)
            {
                // The lease is keyed by the job name without its extension, so it must match the
                // model file name used when the lease was acquired.
                var fileName = Path.GetFileNameWithoutExtension(jobPortal.Job.Name);
                await _cloudLockManager.ReleaseModelFileLeaseAsync(salesItem.ProjectId, fileName);
            }
        }

        /// <summary>
        /// Call to download the model file from the cloud.
        /// </summary>
        /// <param name="reference">The cloud sales item reference.</param>
        /// <param name="modelFileName">Model name in the cloud sales item.</param>
        /// <param name="projectDirectory">Destination where file is saved to.</param>
        /// <param name="overwriteLocal">If the local model file is older, download new model from cloud and overwrite</param>
        /// <returns>ModelFilePathResult holds the result of the get</returns>
        public async Task<ModelFilePathResult> DownloadModelFileAsync(string reference, string modelFileName, string projectDirectory, bool overwriteLocal = false)
        {
            var result = new ModelFilePathResult();
            // A reference that matches no sales item leaves salesItem null; TryLockCloudFile then
            // returns null and the result is empty.
            var salesItem = await _cloudImporter.GetSalesItemByReferenceAsync(reference);

            if (salesItem != null && string.IsNullOrWhiteSpace(modelFileName))
            {
                var fileNames = await _cloudImporter.GetModelFileNamesAsync(salesItem.ProjectId);
                // With no name given, the project's first model file is used.
                modelFileName = fileNames?.FirstOrDefault();
            }

            result.FileLock = await TryLockCloudFile(salesItem, modelFileName);

            // Only two lease outcomes are handled; any other status, or a null lock, leaves
            // ModelFilePath null.
            switch (result.FileLock?.Status)
            {
                case FileLockStatus.Locked:
                    var currentRevision = GetExistingModelFileRevision(projectDirectory, out var existingModelFile);
                    var loadedModel = await _cloudImporter.GetModelFileAsync(salesItem.ProjectId, modelFileName, true);

                    //Either we want the new file or we don't have a file, download it.
                    if (overwriteLocal || !currentRevision.HasValue || loadedModel.MetaData.Revision > currentRevision)
                    {
                        //Delete existing model file before extracting new model.
                        if (_file.Exists(existingModelFile))
                        {
                            var modelFileInfo = new FileInfoWrapper(existingModelFile);
                            // The old model is archived and its folder cleared before extraction,
                            // so the folder never holds two model files.
                            _archiveManager.DeleteFile(modelFileInfo);
                        }
                        result.ModelFilePath = _fileUtilities.Extract(loadedModel, projectDirectory);
                    }
                    else
                    {
                        result.ModelFilePath = existingModelFile;
                    }
                    break;
                case FileLockStatus.LockedByAnotherUser:
                    //Locked by another user; pass back the local file.
                    result.ModelFilePath = Path.Combine(projectDirectory, reference + FileUtilities.ModelExtension);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns revision of local model file.
        /// </summary>
        private long? GetExistingModelFileRevision(string projectDirectory, out string existingModelFile)
        {
            long? revision = default(long?);
            existingModelFile = null;

            if (Directory.Exists(projectDirectory))
            {
                // Only the first model file in the folder is checked, which relies on each project
                // folder holding at most one.
                existingModelFile = Directory.GetFiles(projectDirectory, "*" + FileUtilities.ModelExtension).FirstOrDefault();
                if (!string.IsNullOrEmpty(existingModelFile))
                {
                    var modelInfo = ModelFileReader.GetJobPropertyData<DisplayNimbusJobInfoProperties>(existingModelFile);
                    revision = modelInfo?.Revision;
                }
            }

            return revision;
        }

        /// <summary>
        /// Returns revision of model file from pamir server.
        /// </summary>
        public async Task<long?> GetModelFileRevision(long projectId, string reference, string modelFileName)
        {
            // The boolean false is passed here, where the download passes true; only the metadata
            // is read from the result.
            var model = await _cloudImporter.GetModelFileAsync(projectId, modelFileName, false);
            if (model?.MetaData != null)
            {
                return model.MetaData.Revision;
            }

            return default(long?);
        }

        /// <summary>
        /// Sets initial lock on model file from cloud.
        /// </summary>
        private async Task<FileLock> TryLockCloudFile(SalesItemDto salesItem, string modelFileName)
        {
            FileLock fileLock = null;

            if (salesItem != null)
            {
                // Acquires the edit lease; the download only replaces the local model when this
                // succeeds.
                fileLock = await _cloudLockManager.TryAcquireModelFileLeaseAsync(salesItem.ProjectId, modelFileName);
            }

            return fileLock;
        }

        /// <summary>
        /// Returns whether the model file is locked by same user.
        /// </summary>
        public async Task<bool> IsLockedByCurrentUser(SalesItem salesItem, IJobPortalEx jobPortal)
        {
            if (salesItem != null)
            {
                var fileName = Path.GetFileNameWithoutExtension(jobPortal.Job.Name);
                var fileLock = await _cloudLockManager.GetCurrentModelFileLeaseStatus(salesItem.ProjectId, fileName);
                // Checked by job name without extension, the same key used when the lease is
                // released.
                return fileLock.Status == FileLockStatus.Locked;
            }

            return false;
        }
    }
}
