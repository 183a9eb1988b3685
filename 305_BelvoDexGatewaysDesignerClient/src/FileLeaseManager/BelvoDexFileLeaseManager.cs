/*
 * Public file-lease entry point: each call signs in to the cloud with the stored connection
 * settings, hands the work to a fresh InternalBelvoDexFileLeaseManager bound to that connection
 * and disposes the connection afterwards. Exceptions thrown inside the using block are logged and
 * turned into a failure value, so callers get a FileLock or FileLockReleaseStatus instead.
 * LoginToCloud runs before each try block, so a failure while signing in is not caught here and
 * reaches the caller.
 */
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.FileLeaseManager
{
    public sealed class BelvoDexFileLeaseManager : BelvoDexConnector, IBelvoDexFileLeaseManager
    {
        /// <summary>
        /// Settings handed to LoginToCloud on every public call; no session is kept between calls.
        /// </summary>
        private readonly IBelvoDexConnectionConfig _connectionConfig;

        public BelvoDexFileLeaseManager(ILogger logger, IBelvoDexConnectionConfig connectionConfig)
            : base(logger)
        {
            _connectionConfig = connectionConfig;
        }

        public async Task<FileLockReleaseStatus> ReleaseModelFileLeaseAsync(
            long projectId, string modelFileName)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    var releaseResult = await new InternalBelvoDexFileLeaseManager(cloudApi, Logger)
                        .ReleaseModelFileLeaseAsync(projectId, modelFileName);
                    return releaseResult;
                }
                catch (System.Exception e)
                {
                    // The release path logs its own message and then calls GetFileLockForException
                    // only for its logging, discarding the FileLock it returns.
                    Logger.Log("UnknownFailure when releasing the lock for " + modelFileName);
                    GetFileLockForException(e);
                    return FileLockReleaseStatus.UnknownFailure;
                }
            }
        }

        public async Task<FileLock> TryAcquireModelFileLeaseAsync(
            long projectId, string modelFileName)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexFileLeaseManager(cloudApi, Logger)
                        .TryAcquireModelFileLeaseAsync(projectId, modelFileName);
                }
                catch (System.Exception e)
                {
                    return GetFileLockForException(e);
                }
            }
        }

        public async Task<FileLock> GetCurrentModelFileLeaseStatus(
            long projectId, string modelFileName)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexFileLeaseManager(cloudApi, Logger)
                        .GetCurrentModelFileLeaseStatus(projectId, modelFileName);
                }
                catch (System.Exception e)
                {
                    return GetFileLockForException(e);
                }
            }
        }

        /// <summary>
        /// Logs an API exception through LogApiExceptionResult and any other exception as is, then
        /// returns a FileLock with status Failed whatever the exception was.
        /// </summary>
        private FileLock GetFileLockForException(System.Exception e)
        {
            switch (e)
            {
                case BelvoDexApiException apiException:
                    Logger.LogApiExceptionResult(apiException);
                    break;
                default:
                    Logger.Log(e);
                    break;
            }
            return new FileLock(FileLockStatus.Failed);
        }
    }
}
