using System.Collections.Generic;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The program's access to TalmeRa (BC CONNECT): the folders and files of one project of an
    /// organization.
    /// </summary>
    public partial interface IBCCIntegrationService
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
        /// Uploads a file of the job (its job portal) as an attachment of the kind into the
        /// project's folder destinationLocation (empty: the project's own); with no file given, the
        /// job's own file (its material list file for a material list). forceOpenFileFromTimer
        /// marks an upload that a timer started (parts 020, 066).
        /// </summary>
        void PostToUploader(object job, BCCAttachmentType attachmentType, string locationToValidate, string destinationLocation, bool forceOpenFileFromTimer);

        /// <summary>
        /// The user's locations (organizations) on TalmeRa (part 033's open dialog).
        /// </summary>
        List<ILocationData> ListLocations();

        /// <summary>
        /// The name of the user's default organization (empty when there is none).
        /// </summary>
        string DefaultOrganization { get; }

        /// <summary>
        /// A new design service ticket for the project of the location and builder, with the
        /// service's defaults, not yet posted (parts 020, 033).
        /// </summary>
        IDesignServiceTicketData NewDefaultDesignServiceTicket(int locationId, int builderId, int projectId);

        /// <summary>
        /// Posts the ticket; the posted ticket as the service gives it back, or null when the post
        /// failed (parts 020, 033).
        /// </summary>
        IDesignServiceTicketData PostDesignServiceTicket(IDesignServiceTicketData ticket);

        /// <summary>
        /// The ticket of the location as the service has it now, or null.
        /// </summary>
        IDesignServiceTicketData GetDesignServiceTicket(int locationId, int designServiceTicketId);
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

        /// <summary>
        /// The attachment's id on the service.
        /// </summary>
        string Id { get; }
    }

    /// <summary>
    /// A location (organization) of the user: its id, name and organization type.
    /// </summary>
    public interface ILocationData
    {
        int LocationId { get; }
        string Name { get; }
        string Type { get; }
    }

    /// <summary>
    /// The attachments of one project of a location, with its builder and dealer.
    /// </summary>
    public interface IProjectAttachmentData
    {
        string ProjectName { get; }
        int ProjectId { get; }
        string DealerName { get; }
        int DealerId { get; }
        string BuilderName { get; }
        int BuilderId { get; }
        List<IAttachmentData> Attachments { get; }
    }

    /// <summary>
    /// One attachment of a project: its name, id, folder path and when it was last changed.
    /// </summary>
    public interface IAttachmentData
    {
        string AttachmentName { get; }
        int AttachmentId { get; }
        string FolderPath { get; }
        System.DateTime LastModified { get; }
    }

    /// <summary>
    /// A dealer (an organization).
    /// </summary>
    public interface IDealerData
    {
        int OrganizationId { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    /// A builder of a location.
    /// </summary>
    public interface IBuilderData
    {
        int BuilderId { get; set; }
        string Name { get; set; }
    }

    /// <summary>
    /// A design service ticket: the request for design work on a project.
    /// </summary>
    public interface IDesignServiceTicketData
    {
        int OwningOrganizationId { get; set; }
        int BuilderId { get; set; }
        int ProjectId { get; set; }
        string TicketId { get; }

        /// <summary>
        /// The number users see; a new ticket is posted with none.
        /// </summary>
        string DisplayId { get; set; }
        string ServiceRequest { get; set; }
        string DesignStatus { get; set; }
        string TicketPriority { get; set; }
        string RequestedFinish { get; set; }
        string Notes { get; set; }
    }
}
