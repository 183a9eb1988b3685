using System.Collections.Generic;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The program's access to TalmeRa (BC CONNECT): the folders and files of one project of an
    /// organization.
    /// </summary>
    public interface IBCCIntegrationService
    {
        /// <summary>
        /// The sub-folders of the project's attachments.
        /// </summary>
        List<ISubFolderData> ListFolders(int organizationId, int projectId);

        /// <summary>
        /// The project's files of one attachment type.
        /// </summary>
        List<IFileData> ListFiles(int organizationId, int projectId, BCCAttachmentType attachmentType);

        /// <summary>
        /// Uploads a file of the job (its job portal) as an attachment of the kind, under the display
        /// name (parts 020, 066).
        /// </summary>
        void PostToUploader(object job, BCCAttachmentType attachmentType, string localFile, string displayName, bool silent);
    }

    /// <summary>
    /// A sub-folder of a project's attachments.
    /// </summary>
    public interface ISubFolderData
    {
        string Name { get; }
    }

    /// <summary>
    /// A file attached to a project.
    /// </summary>
    public interface IFileData
    {
        string Name { get; }
    }
}
