/*
 * Performs lease operations for a model file in a project over one signed-in cloud client: status
 * lookup, acquisition and release. Acquisition first asks for the current status and requests a
 * lease only when that status is LockAvailable. Each method logs API errors with status 400 or 404
 * and turns them into a failure result, and rethrows every other API error for the caller to
 * handle.
 */
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.FileLeaseManager
{
    internal sealed class InternalBelvoDexFileLeaseManager
    {
        private readonly IBelvoDexClient _cloudApi;
        private readonly ILogger _logger;

        public InternalBelvoDexFileLeaseManager(IBelvoDexClient cloudApi, ILogger logger)
        {
            _cloudApi = cloudApi;
            _logger = logger;
        }

        public async Task<FileLock> TryAcquireModelFileLeaseAsync(
            long projectId, string modelFileName)
        {
            var lockStatus = await GetCurrentModelFileLeaseStatus(projectId, modelFileName);
            // Any other status, such as FileNotExist, LockedByAnotherUser or
            // ModifiedByCurrentUser, is returned unchanged without asking for a lease.
            if (lockStatus.Status == FileLockStatus.LockAvailable)
            {
                return await AcquireLease(projectId, modelFileName);
            }
            return lockStatus;
        }

        /// <summary>
        /// Asks the server for a lease. A null or empty LeaseId in the answer counts as Failed;
        /// otherwise the result is Locked with the owner's display name from the response.
        /// </summary>
        private async Task<FileLock> AcquireLease(long projectId, string modelFileName)
        {
            try
            {
                var parameters = new ModelFileLeaseRequestDto
                {
                    ProjectId = projectId,
                    FileName = modelFileName
                };
                var leaseResult = await _cloudApi.ModelFileApi.AcquireLeaseAsync(parameters);
                if (string.IsNullOrEmpty(leaseResult.LeaseId))
                {
                    return new FileLock(FileLockStatus.Failed);
                }
                return new FileLock(FileLockStatus.Locked, leaseResult.LeaseOwnerDisplayName);
            }
            catch (BelvoDexApiException e)
            {
                // 400 and 404 are logged and mapped to Failed; other codes are rethrown, and the
                // public manager then logs them and also returns Failed.
                if (e.StatusCode == 400 || e.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(e);
                    return new FileLock(FileLockStatus.Failed);
                }
                throw;
            }
        }

        public async Task<FileLockReleaseStatus> ReleaseModelFileLeaseAsync(
            long projectId, string modelFileName)
        {
            try
            {
                // Without a client no server call is made and the release is reported as
                // UnknownFailure.
                if (_cloudApi == null)
                {
                    return FileLockReleaseStatus.UnknownFailure;
                }
                var parameters = new ModelFileLeaseRequestDto
                {
                    ProjectId = projectId,
                    FileName = modelFileName
                };
                var releaseResult = await _cloudApi.ModelFileApi.ReleaseLeaseAsync(parameters);
                // A false answer from the server is reported as UnexpectedFailure.
                return releaseResult ?
                      FileLockReleaseStatus.ReleaseSuccess : FileLockReleaseStatus.UnexpectedFailure;
            }
            catch (BelvoDexApiException e)
            {
                // 400 and 404 also map to UnexpectedFailure, with the file name logged before the
                // API details; other codes are rethrown.
                if (e.StatusCode == 400 || e.StatusCode == 404)
                {
                    _logger.Log("UnexpectedFailure when releasing the lock for " + modelFileName);
                    _logger.LogApiExceptionResult(e);
                    return FileLockReleaseStatus.UnexpectedFailure;
                }
                throw;
            }
        }

        /// <summary>
        /// Finds the status in up to two calls: first whether the file exists, then its lease
        /// details. Example: a file leased by someone else gives LockedByAnotherUser with the
        /// owner's name, and an unleased file gives LockAvailable.
        /// </summary>
        public async Task<FileLock> GetCurrentModelFileLeaseStatus(
            long projectId, string modelFileName)
        {
            try
            {
                // Without a client the status is Failed, which also makes
                // TryAcquireModelFileLeaseAsync return Failed without trying to acquire.
                if (_cloudApi == null)
                {
                    return new FileLock(FileLockStatus.Failed);
                }
                var fileExistsParameters = new ModelFileExistsRequestDto
                {
                    ProjectId = projectId,
                    FileName = modelFileName
                };
                var modelFileExists = await _cloudApi.ModelFileApi.ModelFileExistsAsync(fileExistsParameters);
                // A missing file stops here, so no lease details are requested for it.
                if (!modelFileExists)
                {
                    return new FileLock(FileLockStatus.FileNotExist);
                }
                var request = new ModelFilesLeaseDetailsRequestDto
                {
                    ProjectId = projectId,
                    FileName = modelFileName
                };
                var leaseDetailsResponse = await _cloudApi.ModelFileApi.GetLeaseDetailsAsync(request);
                if (leaseDetailsResponse.IsModelFileLeased)
                {
                    // A lease held by the signed-in user is reported as ModifiedByCurrentUser;
                    // both outcomes carry the owner's display name.
                    return new FileLock(leaseDetailsResponse.HasCurrentUserTheLease ? 
                        FileLockStatus.ModifiedByCurrentUser : 
                        FileLockStatus.LockedByAnotherUser, leaseDetailsResponse.LeaseOwnerDisplayName);
                }
                return new FileLock(FileLockStatus.LockAvailable);
            }
            catch (BelvoDexApiException e)
            {
                if (e.StatusCode == 400 || e.StatusCode == 404)
                {
                    _logger.LogApiExceptionResult(e);
                    return new FileLock(FileLockStatus.Failed);
                }
                throw;
            }
        }
    }
}
