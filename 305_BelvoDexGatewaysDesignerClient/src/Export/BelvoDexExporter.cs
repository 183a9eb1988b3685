namespace BelvoDex.Gateways.Designer.Client.Export
{
    using System;
    using System.Threading.Tasks;
    using CloudConfig;
    using Common;
    using Helpers;
    using Interfaces;
    using Interfaces.CloudClient;
    using BelvoDex.Gateways.Designer.Client.ClientFactory;

    /// <summary>
    /// Public entry point for exports; each call logs in afresh, runs one operation through
    /// InternalBelvoDexExporter and disposes the client afterwards, so no session outlives a call.
    /// </summary>
    public sealed class BelvoDexExporter : BelvoDexConnector, IBelvoDexExporter
    {
        private readonly IBelvoDexConnectionConfig _connectionConfig;

        private readonly ExportExceptionHandler _exceptionHandler;

        /// <param name="connectionConfig">Connection config to the cloud backend.</param>
        public BelvoDexExporter(ILogger logger, IBelvoDexConnectionConfig connectionConfig)
            : this(logger, connectionConfig, new BelvoDexClientFactory())
        {
        }

        /// <summary>
        /// Lets tests or callers supply their own client factory; the public constructor passes a
        /// new BelvoDexClientFactory.
        /// </summary>
        internal BelvoDexExporter(ILogger logger, IBelvoDexConnectionConfig connectionConfig, IBelvoDexClientFactory factory)
            : base(logger, factory)
        {
            _connectionConfig = connectionConfig;
            _exceptionHandler = new ExportExceptionHandler(logger);
        }

        public async Task<BelvoDexExportResult> SyncModel(IModelSyncInformation modelSyncInformation, bool lockFile = true)
        {
            // LoginToCloud returns null when login fails; a using block accepts a null resource,
            // and the null client then goes to InternalBelvoDexExporter as it is.
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                // The login itself sits outside this try, so exceptions thrown while logging in
                // reach the caller instead of being turned into a result.
                try
                {
                    return await new InternalBelvoDexExporter(cloudApi, Logger).SyncModel(modelSyncInformation, lockFile);
                }
                catch (Exception exception)
                {
                    // Every exception from the export becomes an BelvoDexExportResult, so callers
                    // get a status value rather than an exception.
                    return _exceptionHandler.GetExportResultForException(exception);
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but passes the work item id through to the sync.
        /// </summary>
        public async Task<BelvoDexExportResult> SyncModel(IModelSyncInformation modelSyncInformation, long workItemId, bool lockFile = true)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexExporter(cloudApi, Logger).SyncModel(modelSyncInformation, workItemId, lockFile);
                }
                catch (Exception exception)
                {
                    return _exceptionHandler.GetExportResultForException(exception);
                }
            }
        }

        public async Task<BelvoDexExportResult> AddAttachmentAsync(long salesItemId, IFileConfig attachments)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexExporter(cloudApi, Logger).SaveAndAddAttachment(salesItemId, attachments);
                }
                catch (Exception exception)
                {
                    return _exceptionHandler.GetExportResultForException(exception);
                }
            }
        }

        /// <summary>
        /// On failure the mapped result is wrapped with an empty file name, and project and sales
        /// item ids are left at 0.
        /// </summary>
        public async Task<BelvoDexCreateResult> ExportNewProjectAsync(ISalesItemCreateInformation information, IModelFileCreateInformation modelFileInfo)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexExporter(cloudApi, Logger).SaveAndExportNewProjectAsync(information, modelFileInfo);
                }
                catch (Exception exception)
                {
                    var result = _exceptionHandler.GetExportResultForException(exception);
                    return new BelvoDexCreateResult(result, "");
                }
            }
        }

        public async Task<BelvoDexCreateResult> ExportNewModelFileAsync(long projectId, long salesItemId, string modelFileName, string modelFilePath, string extension)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                try
                {
                    return await new InternalBelvoDexExporter(cloudApi, Logger)
                        .SaveAndExportNewModelFileAsync(projectId, salesItemId, modelFileName, modelFilePath, extension);
                }
                catch (Exception exception)
                {
                    var result = _exceptionHandler.GetExportResultForException(exception);
                    return new BelvoDexCreateResult(result, "");
                }
            }
        }
    }
}
