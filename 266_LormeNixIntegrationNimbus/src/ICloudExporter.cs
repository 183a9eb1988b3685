/*
 * Asynchronous operations against the cloud service. They cover login, listing clients, and
 * exporting a model as a new item or into an existing project. They also fetch model files and
 * attachments, look up sales items by file path, reference or id, read file revisions, handle file
 * locks and read job attributes.
 */
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;
using LormeNix.Integration.Nimbus.Models;

namespace LormeNix.Integration.Nimbus
{
    public interface ICloudExporter
    {
        /// <summary>
        /// The bool result carries the outcome of the login attempt.
        /// </summary>
        Task<bool> Login();

        Task<IList<Client>> GetClients();

        Task<ExportResult> ExportModel(IJobPortalEx jobPortal, Client client);

        /// <summary>
        /// The first overload takes only the job portal, while the second names the sales item id
        /// and model file name explicitly.
        /// </summary>
        Task<ExportResult> ExportNewModelFileToExistingProject(IJobPortalEx jobPortal);
        Task<ExportResult> ExportModelFileToExistingProject(IJobPortalEx jobPortal, long salesItemId, string modelFileName);

        /// <summary>
        /// overwriteLocal defaults to false here and in OpenModel.
        /// </summary>
        Task<ModelFilePathResult> GetModelFile(string reference, string modelFileName, bool overwriteLocal = false);

        /// <summary>
        /// downloadContent chooses whether the attachment's content is fetched along with it.
        /// </summary>
        Task<Attachment> GetAttachment(long id, bool downloadContent);

        Task<long?> GetExistingSalesItemId(string modelFilePath);

        Task<SalesItem> GetExistingSalesItemByReference(string salesItemReference);

        Task<SalesItem> GetExistingSalesItemById(long salesItemId);

        Task<SalesItem> GetExistingSalesItem(string modelFilePath);

        Task<long?> GetModelFileRevision(long projectId, string reference, string modelFileName);

        Task OpenModel(string salesItemRef, string modelFileName, bool overwriteLocal = false);

        Task ReleaseFileLock(IJobPortalEx jobPortal);

        Task<bool> IsLockedByCurrentUser(SalesItem salesItem, IJobPortalEx jobPortal);

        Task<IList<JobAttribute>> GetJobAttributes();
        Task<JobAttribute> GetJobAttribute(string attributeId, string salesItemReference);

    }
}
