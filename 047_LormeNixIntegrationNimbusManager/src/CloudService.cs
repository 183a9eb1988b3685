/*
 * Wraps an ICloudExporter built from the integration settings and turns each of its asynchronous
 * operations into a blocking call with the same arguments. Every method starts the exporter call
 * with Task.Run and then blocks on Result or Wait, so synchronous callers such as command state
 * machines get plain return values. All methods on one instance go through the same exporter.
 * ExportToExistingCommand creates a fresh instance and calls Login on it before any lookup or
 * export.
 */
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LormeNix.Integration.Nimbus.Manager
{
    internal class CloudService
    {
        /// <summary>
        /// Created once in the constructor and shared by every method, so server, user name and
        /// password stay fixed for the life of this instance. Changed settings need a new
        /// CloudService.
        /// </summary>
        private readonly ICloudExporter _exporter;

        public CloudService(NimbusIntegrationProperties settings)
        {
            _exporter = CloudExporterFactory.Create(settings.ServerUrl, settings.Username, settings.Password);
        }

        public bool Login()
        {
            // Task.Run moves the await onto a thread-pool thread, so blocking on Result does not
            // wait on the caller's synchronization context, such as the UI thread. A fault in the
            // exporter call comes out of Result as an AggregateException.
            return Task.Run(async () =>
            {
                return await _exporter.Login().ConfigureAwait(false);
            }).Result;
        }

        public ExportResult ExportJob(IJobPortalEx jobPortal, Client client)
        {
            return Task.Run(async () =>
            {
                return await _exporter.ExportModel(jobPortal, client).ConfigureAwait(false);
            }).Result;
        }

        public ExportResult ExportNewJobToExistingProject(IJobPortalEx jobPortal)
        {
            return Task.Run(async () =>
            {
                return await _exporter.ExportNewModelFileToExistingProject(jobPortal).ConfigureAwait(false);
            }).Result;
        }

        public ExportResult ExportModelFileToExistingProject(IJobPortalEx jobPortal, long salesItemId, string modelFileName)
        {
            return Task.Run(async () =>
            {
                return await _exporter.ExportModelFileToExistingProject(jobPortal, salesItemId, modelFileName).ConfigureAwait(false);
            }).Result;
        }

        public IList<Client> GetClients()
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetClients().ConfigureAwait(false);
            }).Result;
        }

        /// <summary>
        /// With no return value, Wait is used instead of Result. It still blocks until the exporter
        /// call finishes and rethrows failures wrapped in an AggregateException.
        /// </summary>
        public void OpenModel(string salesItemRef, string modelFileName, bool overwriteLocal = false)
        {
            Task.Run(async () =>
            {
                await _exporter.OpenModel(salesItemRef, modelFileName, overwriteLocal).ConfigureAwait(false);
            }).Wait();
        }

        public long? GetExistingSalesItemId(string modelFilePath)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetExistingSalesItemId(modelFilePath).ConfigureAwait(false);
            }).Result;
        }

        /// <summary>
        /// Returns the exporter's result unchanged. ExportToExistingCommand treats null from this
        /// call as the open job file having no sales item.
        /// </summary>
        public SalesItem GetExistingSalesItem(string modelFilePath)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetExistingSalesItem(modelFilePath).ConfigureAwait(false);
            }).Result;
        }

        public SalesItem GetExistingSalesItemByReference(string salesItemReference)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetExistingSalesItemByReference(salesItemReference).ConfigureAwait(false);
            }).Result;
        }

        /// <summary>
        /// ExportToExistingCommand treats a null result from this lookup as a missing export target
        /// and stops with an error.
        /// </summary>
        public SalesItem GetExistingSalesItemById(long salesItemId)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetExistingSalesItemById(salesItemId).ConfigureAwait(false);
            }).Result;
        }

        public long? GetModelFileRevision(long projectId, string reference, string modelFileName)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetModelFileRevision(projectId, reference, modelFileName);
            }).Result;
        }

        public void ReleaseFileLock(IJobPortalEx jobPortal)
        {
            Task.Run(async () =>
            {
                await _exporter.ReleaseFileLock(jobPortal).ConfigureAwait(false);
            }).Wait();
        }

        /// <summary>
        /// Both the sales item and the job portal go to the exporter, and its answer is returned as
        /// is. No lock state is kept in this class.
        /// </summary>
        public bool IsLockedByCurrentUser(SalesItem salesItem, IJobPortalEx jobPortal)
        {
            return Task.Run(async () =>
            {
                return await _exporter.IsLockedByCurrentUser(salesItem, jobPortal).ConfigureAwait(false);
            }).Result;
        }
        public IList<JobAttribute> GetJobAttributes()
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetJobAttributes().ConfigureAwait(false);
            }).Result;
        }

        public JobAttribute GetJobAttribute(string attributeId, string salesItemReference)
        {
            return Task.Run(async () =>
            {
                return await _exporter.GetJobAttribute(attributeId, salesItemReference).ConfigureAwait(false);
            }).Result;
        }
    }
}
