/*
 * Pushes a designer model to the cloud service and creates new projects or model files there.
 * SyncModel looks the model file up by project and name, creates it when it is missing, then takes
 * or checks the file lease. It then uploads the contents in chunks through
 * ModelFileExportApiAdapter and, only when that reports Updated, hands the model file id to the
 * sales-item exporter. The other methods attach a file to a sales item, create a project through
 * the project creator and lease its file, or add an empty model file to an existing project. All
 * of them return LoginError at once when no client was supplied.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal class InternalBelvoDexExporter : InternalExporterBase
    {
        /// <summary>
        /// Both helpers are built with the exporter's logger but hold no client; the client is
        /// passed into each call instead.
        /// </summary>
        private readonly BelvoDexSalesItemExporter _salesItemExporter;
        private readonly BelvoDexProjectCreator _projectCreator;

        public InternalBelvoDexExporter(IBelvoDexClient cloudApi, ILogger logger)
            : base(cloudApi, logger)
        {
            _salesItemExporter = new BelvoDexSalesItemExporter(logger);
            _projectCreator = new BelvoDexProjectCreator(logger);
        }

        /// <summary>
        /// Delegates with no work item, so a model file created along the way is linked to an empty
        /// work item list.
        /// </summary>
        public async Task<BelvoDexExportResult> SyncModel(IModelSyncInformation information, bool shouldLockFile = true)
        {
            return await SyncModel(information, null, shouldLockFile);
        }

        public async Task<BelvoDexExportResult> SyncModel(
            IModelSyncInformation information,
            long? workItemId,
            bool shouldLockFile = true)
        {
            // The null client means no login; the check runs before information is touched.
            if (_cloudApi == null) return BelvoDexExportResult.LoginError;

            ModelFileDto modelFile = null;

            // Only a 404 from this lookup is absorbed; any other API failure, and any failure in
            // the later calls of this method, propagates to the caller.
            try
            {
                // DownloadContent is false because only the file's existence and its ModelFileId
                // are needed here, not its bytes.
                var getModelFileRequest = new ModelFileRequestDto()
                {
                    ProjectId = information.ProjectId,
                    DownloadContent = false,
                    FileName = information.ModelFileExportInformation.Name
                };
                
                modelFile = await _cloudApi.ModelFileApi.GetModelFileAsync(getModelFileRequest);
            }
            catch (BelvoDexApiException ex) when (ex.StatusCode == 404)
            {
                //Ignore
            }

            // Reached with null either after the 404 or when the service returned no file, and in
            // both cases the file is created from the export information.
            if (modelFile == null)
            {
                var modelFileInformation = information.ModelFileExportInformation;

                // The work item list holds the id only when one was supplied: workItemId 42 gives
                // [42], and null gives an empty list.
                var addNewModelFileRequest = new ModelFileDto()
                {
                    Contents = modelFileInformation.Contents,
                    Extension = modelFileInformation.Extension,
                    ExternalPath = modelFileInformation.ExternalFilePath,
                    Filename = modelFileInformation.Name,
                    ProjectId = information.ProjectId,
                    AutoReference = false,
                    WorkItemIds = workItemId.HasValue ? new List<long> { workItemId.Value } : new List<long>()
                };

                modelFile = await _cloudApi.ProjectApi.AddNewModelFileAsync(addNewModelFileRequest);

                if (modelFile == null) return BelvoDexExportResult.AddNewModelFileError;
            }

            // A failed acquire is not final on its own: the lease details decide, so a file
            // already leased to the current user, or not leased at all, still goes on to upload.
            if (shouldLockFile)
            {
                bool leaseAcquired = await AcquireModelFileLeaseAsync(information.ProjectId, information.ModelFileExportInformation.Name);
                if (!leaseAcquired)
                {
                    var isLocked = await IsModelFileLockedByDifferentUserAsync(information.ProjectId, information.ModelFileExportInformation.Name);
                    // Null means the lease lookup failed with 400 or 404, so ownership is unknown
                    // and the export stops.
                    if (isLocked == null) return BelvoDexExportResult.UnknownLockError;
                    if (isLocked == true) return BelvoDexExportResult.ModelLockedByAnotherUser;
                }
            }
            else
            {
                // Without locking, no lease is taken; the export only refuses when another user
                // holds one.
                var isLocked = await IsModelFileLockedByDifferentUserAsync(information.ProjectId, information.ModelFileExportInformation.Name);
                if (isLocked == null) return BelvoDexExportResult.UnknownLockError;
                if (isLocked == true) return BelvoDexExportResult.ModelLockedByAnotherUser;
            }

            // The adapter uploads under the export information's name, the same name used for the
            // lookup and the lease.
            var updateModelFileForExportAdapter =
                new ModelFileExportApiAdapter(
                    _cloudApi,
                    _logger,
                    information.ProjectId,
                    information.ModelFileExportInformation.Name,
                    information.ModelFileExportInformation);

            var updateModelFileResult = await ChunkedFileExporter.ExportFileInChunks(updateModelFileForExportAdapter);

            // Any result other than Updated, such as ModelFileTooLarge, is returned as is and the
            // sales items are left untouched.
            if (updateModelFileResult != BelvoDexExportResult.Updated) return updateModelFileResult;

            // modelFile is non-null here, from either the lookup or the creation, so its id is
            // always available.
            var updateSalesItemResult =
                await _salesItemExporter.SyncModel(
                    _cloudApi,
                    information,
                    modelFile.ModelFileId);

            return updateSalesItemResult;
        }

        /// <summary>
        /// Uploads one attachment to a sales item; 400 and 404 become Error after logging, and
        /// other API failures are rethrown.
        /// </summary>
        public async Task<BelvoDexExportResult> SaveAndAddAttachment(long salesItemId, IFileConfig attachment)
        {
            if (_cloudApi == null) return BelvoDexExportResult.LoginError;

            try
            {
                // The content type is built from the extension, so "pdf" gives "application/pdf".
                var content = new FileParameter(
                    attachment.Stream,
                    attachment.FileName,
                    $"application/{attachment.Extension}"); 

                await _cloudApi.ProjectApi.AddAttachmentAsync(salesItemId, content);
                return BelvoDexExportResult.Added;
            }
            catch (BelvoDexApiException ex)
            {
                if (ex.StatusCode == 400 || ex.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(ex);
                    return BelvoDexExportResult.Error;
                }
                throw;
            }
        }

        /// <summary>
        /// Creates the project, its sales item and its model file through the project creator, then
        /// leases that file.
        /// </summary>
        public async Task<BelvoDexCreateResult> SaveAndExportNewProjectAsync(
            ISalesItemCreateInformation information,
            IModelFileCreateInformation modelFileInfo)
        {
            if (_cloudApi == null)
                return new BelvoDexCreateResult(BelvoDexExportResult.LoginError, String.Empty);

            var createProjectResult = await _projectCreator.CreateNewProject(_cloudApi, information, modelFileInfo);

            // Only a result the extension method treats as added goes on to the lease; any other
            // result is returned unchanged.
            if (!createProjectResult.ExportResult.IsAdded())
                return createProjectResult;

            // The lease outcome is ignored, so the creation result is returned even when no lease
            // was obtained.
            await AcquireModelFileLeaseAsync(createProjectResult.ProjectId, createProjectResult.FileName);
            return createProjectResult;
        }

        /// <summary>
        /// Adds an empty model file to an existing project and leases it, returning the project and
        /// sales item ids with the new file name.
        /// </summary>
        public async Task<BelvoDexCreateResult> SaveAndExportNewModelFileAsync(
            long projectId,
            long salesItemId,
            string modelFileName,
            string modelFilePath,
            string extension)
        {
            if (_cloudApi == null)
                return new BelvoDexCreateResult(BelvoDexExportResult.LoginError, String.Empty);

            // Tells the catch block whether the file already exists on the server, so an error
            // after creation gets its own result code.
            bool modelFileCreated = false;

            try
            {
                var modelFileExistsRequest = new ModelFileExistsRequestDto() {
                    FileName = modelFileName,
                    ProjectId = projectId
                };

                // An existing file with this name is never overwritten; DuplicateModelFile is
                // returned before anything is created.
                if (await _cloudApi.ModelFileApi.ModelFileExistsAsync(modelFileExistsRequest))
                    return new BelvoDexCreateResult(BelvoDexExportResult.DuplicateModelFile, String.Empty);

                // The file starts with empty contents and no work items; its bytes arrive later
                // through a sync.
                var addNewModelFileRequest = new ModelFileDto
                {
                    AutoReference = false,
                    Contents = new byte[]{},
                    ExternalPath = modelFilePath,
                    Filename = modelFileName,
                    Extension = extension,
                    ProjectId = projectId
                };

                var modelDto = await _cloudApi.ProjectApi.AddNewModelFileAsync(addNewModelFileRequest);
                if (modelDto == null)
                    return new BelvoDexCreateResult(BelvoDexExportResult.AddNewModelFileError, String.Empty);
                modelFileCreated = true;

                // The lease outcome is ignored; an empty returned file name makes the lease helper
                // throw ArgumentNullException, which none of the catch clauses below handles.
                await AcquireModelFileLeaseAsync(projectId, modelDto.Filename);
                return new BelvoDexCreateResult(BelvoDexExportResult.Added, modelDto.Filename, projectId, salesItemId);
            }
            catch (JsonSerializationException ex)
            {
                _logger.Log(ex);
                return new BelvoDexCreateResult(BelvoDexExportResult.InvalidInformation, String.Empty);
            }
            catch (BelvoDexApiException ex)
            {
                if (ex.StatusCode == 400 || ex.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(ex);
                    // Chooses AddModelFileAfterProjectError when the file had already been
                    // created, and AddNewModelFileError otherwise.
                    return new BelvoDexCreateResult(modelFileCreated ? BelvoDexExportResult.AddModelFileAfterProjectError : BelvoDexExportResult.AddNewModelFileError, String.Empty);
                }

                throw;
            }
        }
    }
}
