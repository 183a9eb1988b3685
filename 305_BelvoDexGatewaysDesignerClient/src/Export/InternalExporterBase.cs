/*
 * Base for the exporters: it holds the cloud client and the logger, and provides helpers for model
 * file leases and existence. Each helper turns an API exception with status 400 or 404 into a
 * logged sentinel (null, false or an empty string) and rethrows any other status.
 * InternalBelvoDexExporter calls AcquireModelFileLeaseAsync first and then
 * IsModelFileLockedByDifferentUserAsync to tell a lease held by someone else apart from one it
 * already holds.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal class InternalExporterBase
    {
        /// <summary>
        /// Either field may be null as passed in; derived classes check _cloudApi before each use.
        /// </summary>
        protected readonly IBelvoDexClient _cloudApi;
        protected readonly ILogger _logger;

        protected InternalExporterBase(IBelvoDexClient cloudApi, ILogger logger)
        {
            _cloudApi = cloudApi;
            _logger = logger;
        }

        /// <summary>
        /// Checks if the specified model file is leased for this user.
        /// </summary>
        /// <returns>True if locked by another user, false if not locked by another user, null if exception</returns>
        protected async Task<bool?> IsModelFileLockedByDifferentUserAsync(long projectId, string modelFileName)
        {
            try
            {
                var leaseDetailsRequest = new ModelFilesLeaseDetailsRequestDto() {
                    FileName = modelFileName,
                    ProjectId = projectId
                };
                var leaseDetailsResult = await _cloudApi.ModelFileApi.GetLeaseDetailsAsync(leaseDetailsRequest);

                // A file with no lease counts as free, so this returns false without checking who
                // the caller is.
                if (!leaseDetailsResult.IsModelFileLeased) return false;
                // A leased file gives true only when the current user is not the holder: leased
                // and held by us gives false, leased by someone else gives true.
                return !leaseDetailsResult.HasCurrentUserTheLease;
            }
            catch (BelvoDexApiException ex)
            {
                if (ex.StatusCode == 400 || ex.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(ex);
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Returns true only when the service answers with a non-empty LeaseId; a 400 or 404 gives
        /// false after logging.
        /// </summary>
        protected async Task<bool> AcquireModelFileLeaseAsync(long projectId, string modelFileName)
        {
            try
            {
                // The ArgumentNullException is thrown inside the try, but it is not an
                // BelvoDexApiException, so it still escapes to the caller after being logged.
                if (String.IsNullOrEmpty(modelFileName))
                {
                    _logger.Log("Tried to acquire a lease for an empty/null model file name.");
                    throw new ArgumentNullException(nameof(modelFileName));
                }

                var leaseAcquisition = new ModelFileLeaseRequestDto()
                {
                    ProjectId = projectId,
                    FileName = modelFileName
                };

                var leaseResult = await _cloudApi.ModelFileApi.AcquireLeaseAsync(leaseAcquisition);

                // A response with a null or empty LeaseId means no lease was granted, even though
                // no exception was raised.
                return !String.IsNullOrEmpty(leaseResult.LeaseId);
            }
            catch (BelvoDexApiException ex)
            {
                if (ex.StatusCode == 400 || ex.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(ex);
                    return false;
                }

                throw;
            }
        }

        /// <summary>
        /// Returns the name unchanged when the file exists; otherwise it creates an empty file and
        /// returns the server's file name, or null when the service returns no file. A JSON failure
        /// or a 400 or 404 returns an empty string.
        /// </summary>
        protected async Task<string> EnsureModelFileNameAsync(long projectId, string fileName, string externalPath, string extension)
        {
            try
            {
                var modelFileExistsDto = new ModelFileExistsRequestDto() {
                    ProjectId = projectId,
                    FileName = fileName
                };
                bool modelFileExists = await _cloudApi.ModelFileApi.ModelFileExistsAsync(modelFileExistsDto);

                // Only a missing file is created, so existing contents are never replaced here.
                if (!modelFileExists) {
                    var addNewModelFileRequest = new ModelFileDto
                    {
                        AutoReference = false,
                        Contents = new byte[]{},
                        ExternalPath = externalPath,
                        Filename = fileName,
                        Extension = extension,
                        ProjectId = projectId
                    };

                    var revisionUpdatedModelFile = await _cloudApi.ProjectApi.AddNewModelFileAsync(addNewModelFileRequest);
                    return revisionUpdatedModelFile?.Filename;
                }

                return fileName;
            }
            catch (JsonSerializationException ex)
            {
                _logger.Log(ex);
                return "";
            }
            catch (BelvoDexApiException ex)
            {
                if (ex.StatusCode == 400 || ex.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(ex);
                    return "";
                }

                throw;
            }
        }
    }
}
