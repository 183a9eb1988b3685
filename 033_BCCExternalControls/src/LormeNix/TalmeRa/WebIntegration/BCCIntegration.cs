using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using Daldaren.ServiceInterfaces;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.Common.WebAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The program's TalmeRa (BC CONNECT) integration service over part 029's client
    /// (<see cref="TalmeRaRequester"/>) at one service location: the user's locations, the
    /// attachments of a location's projects (which the open dialog caches in
    /// <see cref="PrepopulatedProjectAttachments"/>), downloads and uploads, and design service
    /// tickets. Each call signs in through the client.
    /// </summary>
    public partial class BCCIntegration : IBCCIntegrationService
    {
        /// <summary>
        /// The folder of every attachment that sits in a project's own attachments (the open and
        /// save dialogs show it as "..").
        /// </summary>
        public const string ProjectAttachmentsFolder = "Project Attachments";

        private readonly AuthenticationHelper _helper;
        private readonly TalmeRaRequester _requester;
        private readonly string _serviceLocation;
        private readonly TextWriter _log;

        public BCCIntegration(AuthenticationHelper helper, string serviceLocation, TextWriter log)
        {
            _helper = helper ?? throw new ArgumentNullException("helper");
            _requester = new TalmeRaRequester(helper);
            _serviceLocation = serviceLocation;
            _log = log;
        }

        /// <summary>
        /// The service location (the address the client's end points are under).
        /// </summary>
        public string ServiceLocation
        {
            get { return _serviceLocation; }
        }

        /// <summary>
        /// The attachments of the open dialog's location, fetched once per location (null: not
        /// fetched yet).
        /// </summary>
        public IEnumerable<IProjectAttachmentData> PrepopulatedProjectAttachments { get; set; }

        /// <summary>
        /// Signs in (the sign-in window shows when the cache has no token); whether it succeeded.
        /// </summary>
        public virtual bool AcquireAuthentication()
        {
            return ConnectClient.AcquireAuthentication(_helper, out _);
        }

        public virtual List<ILocationData> ListLocations()
        {
            return _requester.ListLocations(_serviceLocation, _log)
                .Select(l => (ILocationData)new LocationData(l.OrganizationId, l.Name, l.OrganizationType))
                .ToList();
        }

        public virtual string DefaultOrganization
        {
            get { return _requester.GetDefaultOrganization(_serviceLocation, _log); }
        }

        /// <summary>
        /// The projects of the location with their attachments of the type (an attachment type's
        /// name or code).
        /// </summary>
        public virtual IEnumerable<IProjectAttachmentData> ListLocationAttachments(int locationId, string attachmentType)
        {
            return _requester.ListLocationAttachments(locationId, attachmentType, _serviceLocation, _log)
                .Select(p => (IProjectAttachmentData)new ProjectAttachmentData(p.ProjectName, p.ProjectId, p.DealerName, p.DealerId, p.BuilderName, p.BuilderId,
                    p.AttachmentsDto.Select(a => (IAttachmentData)new AttachmentData(a.AttachmentName, a.AttachmentId, a.FolderPath, TalmeRaHelper.GetDateTime(a.LastModified))).ToList()))
                .ToList();
        }

        /// <summary>
        /// The projects of the list that the location still has active.
        /// </summary>
        public virtual List<IProjectAttachmentData> FilterInactiveProjects(List<IProjectAttachmentData> projects, int locationId)
        {
            HashSet<int> active = new HashSet<int>(ListActiveProjectIds(locationId));
            return projects.Where(p => active.Contains(p.ProjectId)).ToList();
        }

        protected virtual IEnumerable<int> ListActiveProjectIds(int locationId)
        {
            return _requester.ListAllProjects(locationId, _serviceLocation, false, _log).Select(p => p.ProjectId);
        }

        /// <summary>
        /// The temporary folder that a project's downloads go to (made if missing):
        /// %TEMP%\BRAVERIA\location\project\, under the upload root and ending with a separator
        /// (part 020 adds a file name to it as it is).
        /// </summary>
        public string CreateBRAVERIATempDirectoryPath(int locationId, int projectId)
        {
            string path = Path.Combine(UploadRoot, locationId.ToString(CultureInfo.InvariantCulture), projectId.ToString(CultureInfo.InvariantCulture)) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Downloads the attachment into the folder under its name; the local file's path, or an
        /// empty string when the service gives no access to it.
        /// </summary>
        public virtual string FileDownload(int locationId, int projectId, int attachmentId, string attachmentName, string workspaceFolder)
        {
            IFileRequestDTO file = _requester.GetAttachmentById(_serviceLocation, locationId, projectId, attachmentId, _log);
            if (file?.FileAccessDto == null)
            {
                return string.Empty;
            }
            string localFile = Path.Combine(workspaceFolder, attachmentName);
            IFileAccessDTO access = file.FileAccessDto;
            using (AmazonS3Client s3Client = new AmazonS3Client(new SessionAWSCredentials(access.AccessKeyId, access.SecretAccessKey, access.Token), TalmeRaHelper.MapRegionEndPoint))
            using (TransferUtility transfer = new TransferUtility(s3Client))
            {
                transfer.Download(localFile, access.Bucket, access.Key);
            }
            return localFile;
        }

        /// <summary>
        /// The sub-folders that the project's attachments are in, a project's own attachments
        /// folder written as ".." (e.g. "..\Plans").
        /// </summary>
        public List<ISubFolderData> ListFolders(int organizationId, int projectId)
        {
            return ListLocationAttachments(organizationId, TalmeRaHelper.GetAttachmentString(BCCLocationAttachmentType.MiscAttachment))
                .Where(p => p.ProjectId == projectId)
                .SelectMany(p => p.Attachments)
                .Where(a => a.FolderPath != null && a.FolderPath.Contains(ProjectAttachmentsFolder))
                .Select(a => a.FolderPath.Replace(ProjectAttachmentsFolder, ".."))
                .Distinct()
                .Select(f => (ISubFolderData)new FileData(f, string.Empty))
                .ToList();
        }

        /// <summary>
        /// The project's files of the attachment type.
        /// </summary>
        public List<IFileData> ListFiles(int organizationId, int projectId, BCCAttachmentType attachmentType)
        {
            return ListLocationAttachments(organizationId, TalmeRaHelper.GetAttachmentString(LocationAttachmentType(attachmentType)))
                .Where(p => p.ProjectId == projectId)
                .SelectMany(p => p.Attachments)
                .Select(a => (IFileData)new FileData(a.AttachmentName, a.AttachmentId.ToString(CultureInfo.InvariantCulture)))
                .ToList();
        }

        /// <summary>
        /// Uploads the file as a new attachment of the job's project (the job portal's TalmeRa
        /// properties) into the project's folder destinationLocation, under the file's name; with no
        /// file given, the job's own file (its material list file for a material list). Nothing for
        /// a job of no location or project, or with no file.
        /// </summary>
        private void UploadNow(object job, BCCAttachmentType attachmentType, string locationToValidate, string destinationLocation, bool forceOpenFileFromTimer)
        {
            IJobPortalEx jobPortal = job as IJobPortalEx;
            var info = jobPortal?.Job?.BCCJobInfoProperties?.ContainedProperties;
            if (info == null || info.LocationId < 0 || info.ProjectId < 0)
            {
                return;
            }
            string localFile = locationToValidate;
            if (string.IsNullOrEmpty(localFile) && !string.IsNullOrEmpty(jobPortal.FullName))
            {
                localFile = attachmentType == BCCAttachmentType.MaterialList ? MaterialListFile(jobPortal.FullName) : jobPortal.FullName;
            }
            if (string.IsNullOrEmpty(localFile))
            {
                return;
            }
            string fileName = Path.GetFileName(localFile);
            IFileRequestDTO request = _requester.PostNewAttachment(_serviceLocation, info.LocationId, info.ProjectId,
                TalmeRaHelper.GetAttachmentString(LocationAttachmentType(attachmentType)), fileName, destinationLocation ?? string.Empty, fileName, _log);
            if (request != null)
            {
                _requester.InitiateUpload(request, localFile);
            }
        }

        /// <summary>
        /// The location attachment type that a kind of upload is listed under: material lists
        /// under the production models, the job (MiveLor) under the models, the rest as misc.
        /// </summary>
        public static BCCLocationAttachmentType LocationAttachmentType(BCCAttachmentType attachmentType)
        {
            switch (attachmentType)
            {
                case BCCAttachmentType.MaterialList:
                    return BCCLocationAttachmentType.ProdMmdlAttachment;
                case BCCAttachmentType.MiveLor:
                    return BCCLocationAttachmentType.MmdlAttachment;
                default:
                    return BCCLocationAttachmentType.MiscAttachment;
            }
        }

        public virtual IDesignServiceTicketData NewDefaultDesignServiceTicket(int locationId, int builderId, int projectId)
        {
            return new DesignServiceTicketData
            {
                OwningOrganizationId = locationId,
                BuilderId = builderId,
                ProjectId = projectId,
                DisplayId = string.Empty,
                ServiceRequest = string.Empty,
                DesignStatus = string.Empty,
                TicketPriority = string.Empty,
                Notes = string.Empty,
            };
        }

        public virtual IDesignServiceTicketData PostDesignServiceTicket(IDesignServiceTicketData ticket)
        {
            IDesignServiceTicketDTO posted = _requester.PostDesignServiceTicket(DesignServiceTicketData.From(ticket), _serviceLocation, _log);
            return posted == null ? null : DesignServiceTicketData.From(posted);
        }

        public virtual IDesignServiceTicketData GetDesignServiceTicket(int locationId, int designServiceTicketId)
        {
            IDesignServiceTicketDTO ticket = _requester.GetDesignServiceTicket(locationId, designServiceTicketId, _serviceLocation, _log);
            return ticket == null ? null : DesignServiceTicketData.From(ticket);
        }
    }

    /// <summary>
    /// A location; shown by its name.
    /// </summary>
    public class LocationData : ILocationData
    {
        public LocationData(int locationId, string name, string type)
        {
            LocationId = locationId;
            Name = name;
            Type = type ?? string.Empty;
        }

        public int LocationId { get; }
        public string Name { get; }
        public string Type { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class ProjectAttachmentData : IProjectAttachmentData
    {
        public ProjectAttachmentData(string projectName, int projectId, string dealerName, int dealerId, string builderName, int builderId, List<IAttachmentData> attachments)
        {
            ProjectName = projectName;
            ProjectId = projectId;
            DealerName = dealerName;
            DealerId = dealerId;
            BuilderName = builderName;
            BuilderId = builderId;
            Attachments = attachments ?? new List<IAttachmentData>();
        }

        public string ProjectName { get; }
        public int ProjectId { get; }
        public string DealerName { get; }
        public int DealerId { get; }
        public string BuilderName { get; }
        public int BuilderId { get; }
        public List<IAttachmentData> Attachments { get; }
    }

    public class AttachmentData : IAttachmentData
    {
        public AttachmentData(string attachmentName, int attachmentId, string folderPath, DateTime lastModified)
        {
            AttachmentName = attachmentName;
            AttachmentId = attachmentId;
            FolderPath = folderPath ?? string.Empty;
            LastModified = lastModified;
        }

        public string AttachmentName { get; }
        public int AttachmentId { get; }
        public string FolderPath { get; }
        public DateTime LastModified { get; }
    }

    /// <summary>
    /// A sub-folder or file of a project, by name (and id for a file).
    /// </summary>
    public class FileData : ISubFolderData, IFileData
    {
        public FileData(string name, string id)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; }
        public string Id { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A design service ticket; also the client's transfer object for posting.
    /// </summary>
    public class DesignServiceTicketData : IDesignServiceTicketData, IDesignServiceTicketDTO
    {
        public int OwningOrganizationId { get; set; }
        public int BuilderId { get; set; }
        public int ProjectId { get; set; }
        public string TicketId { get; set; }
        public string DisplayId { get; set; }
        public string ServiceRequest { get; set; }
        public string DesignStatus { get; set; }
        public string TicketPriority { get; set; }
        public string RequestedFinish { get; set; }
        public string Notes { get; set; }
        public string DesignerName { get; set; }
        public string ActualSquareFootage { get; set; }
        public string ActualStart { get; set; }
        public string ActualFinish { get; set; }
        public string ProjectedStart { get; set; }
        public string RequestedFinishPeriod { get; set; }
        public string DrawingReferenceFramerFile { get; set; }
        public string DrawingReferenceMaterialListFile { get; set; }
        public string ActualDesignHours { get; set; }

        string IDesignServiceTicketDTO.ProjectId
        {
            get { return ProjectId.ToString(CultureInfo.InvariantCulture); }
        }

        public override string ToString()
        {
            return DisplayId;
        }

        /// <summary>
        /// The ticket as this class (itself when it is one).
        /// </summary>
        public static DesignServiceTicketData From(IDesignServiceTicketData ticket)
        {
            return ticket as DesignServiceTicketData ?? new DesignServiceTicketData
            {
                OwningOrganizationId = ticket.OwningOrganizationId,
                BuilderId = ticket.BuilderId,
                ProjectId = ticket.ProjectId,
                TicketId = ticket.TicketId,
                DisplayId = ticket.DisplayId,
                ServiceRequest = ticket.ServiceRequest,
                DesignStatus = ticket.DesignStatus,
                TicketPriority = ticket.TicketPriority,
                RequestedFinish = ticket.RequestedFinish,
                Notes = ticket.Notes,
            };
        }

        /// <summary>
        /// The client's ticket as this class (a project id that is no number gives -1).
        /// </summary>
        public static DesignServiceTicketData From(IDesignServiceTicketDTO dto)
        {
            int projectId;
            return new DesignServiceTicketData
            {
                OwningOrganizationId = dto.OwningOrganizationId,
                BuilderId = dto.BuilderId,
                ProjectId = int.TryParse(dto.ProjectId, NumberStyles.Integer, CultureInfo.InvariantCulture, out projectId) ? projectId : -1,
                TicketId = dto.TicketId,
                DisplayId = dto.DisplayId,
                ServiceRequest = dto.ServiceRequest,
                DesignStatus = dto.DesignStatus,
                TicketPriority = dto.TicketPriority,
                RequestedFinish = dto.RequestedFinish,
                Notes = dto.Notes,
                DesignerName = dto.DesignerName,
                ActualSquareFootage = dto.ActualSquareFootage,
                ActualStart = dto.ActualStart,
                ActualFinish = dto.ActualFinish,
                ProjectedStart = dto.ProjectedStart,
                RequestedFinishPeriod = dto.RequestedFinishPeriod,
                DrawingReferenceFramerFile = dto.DrawingReferenceFramerFile,
                DrawingReferenceMaterialListFile = dto.DrawingReferenceMaterialListFile,
                ActualDesignHours = dto.ActualDesignHours,
            };
        }
    }
}
