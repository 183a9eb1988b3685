using System.Collections.Generic;
using LormeNix.Common.TalmeRaAPIAccess;
using LormeNix.ModelApp.Interfaces.TalmeRaInterfaces;

namespace LormeNix.TalmeRa.WebIntegration
{
    /// <summary>
    /// The program's jobs on TalmeRa (part 020's TalmeRa and file commands): where jobs kept on
    /// the service are saved locally, their download and upload with their material lists, and
    /// the builders, dealers, projects and tickets the job property dialog makes.
    /// </summary>
    public partial interface IBCCIntegrationService
    {
        /// <summary>
        /// The local folder under which jobs kept on TalmeRa are saved and uploaded from; it ends
        /// with a folder separator.
        /// </summary>
        string UploadRoot { get; }

        /// <summary>
        /// The folder of the location's project under the upload root (made if missing); it ends
        /// with a folder separator.
        /// </summary>
        string CreateBRAVERIATempDirectoryPath(int locationId, int projectId);

        /// <summary>
        /// The id of the user's location of the name; false (and -1) when the user has none of
        /// that name.
        /// </summary>
        bool GetLocationID(string locationName, int projectId, out int locationId);

        /// <summary>
        /// Downloads the attachment into the folder under its name; the local file's path, or an
        /// empty string when the service gives no access to it.
        /// </summary>
        string FileDownload(int locationId, int projectId, int attachmentId, string attachmentName, string workspaceFolder);

        /// <summary>
        /// Writes the material list of the job (its job portal) beside its file, to be uploaded
        /// with it.
        /// </summary>
        void CreateMaterialList(object job);

        /// <summary>
        /// Attaches the job's uploaded material list to its design service ticket; whether the
        /// service took it.
        /// </summary>
        bool AssociateMaterialList(object job);

        /// <summary>
        /// Whether the user can reach the project of the organization's builder.
        /// </summary>
        bool HaveAccessTo(int organizationId, int builderId, int projectId);

        /// <summary>
        /// Records the user's answer to a local copy question about the job file.
        /// </summary>
        void LocalCopyResult(string dialogName, string result, bool asyncUpload, string jobLocation);

        /// <summary>
        /// A new builder, not yet posted.
        /// </summary>
        IBuilderData NewBuilder();

        /// <summary>
        /// A new dealer.
        /// </summary>
        IDealerData NewDealer();

        /// <summary>
        /// Posts a new builder; the builder as the service made it, or null when the post failed.
        /// </summary>
        IBuilderData PostBuilder(IBuilderData builder);

        /// <summary>
        /// Posts a new project; the project as the service made it, or null when the post failed.
        /// </summary>
        IProjectData PostProject(IProjectData project);

        /// <summary>
        /// Posts the ticket's details (status, dates, notes) to the location's ticket of the id;
        /// the ticket as the service gives it back, or null.
        /// </summary>
        IDesignServiceTicketData PostDesignServiceTicketAdditionalPropsUpdate(int locationId, int designServiceTicketId, IDesignServiceTicketData ticket);

        /// <summary>
        /// The statuses a design service ticket can have.
        /// </summary>
        IEnumerable<string> DesignServiceStatusTypes { get; }
    }

    /// <summary>
    /// A project of a location: its builder and dealer, and its plan.
    /// </summary>
    public interface IProjectData
    {
        int ProjectId { get; set; }
        string Name { get; set; }
        int OwningOrganizationId { get; set; }
        int BuilderId { get; set; }

        /// <summary>
        /// The project's dealer; null when it has none.
        /// </summary>
        int? DealerId { get; set; }
        string PlanName { get; set; }
    }

    /// <summary>
    /// A project; also the client's transfer object for posting it.
    /// </summary>
    public class ProjectData : IProjectData, IProjectDTO
    {
        public int ProjectId { get; set; }
        public string Name { get; set; }
        public string ProjectName { get; set; }
        public string ProjectNumber { get; set; }
        public string ProjectType { get; set; }
        public string ProjectPriority { get; set; }
        public string ProjectStatus { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string SpecifierPlanNumber { get; set; }
        public int OwningOrganizationId { get; set; }
        public int BuilderId { get; set; }
        public int? DealerId { get; set; }
        public string BuildingOption { get; set; }
        public string PlanName { get; set; }
        public string Specifier { get; set; }
        public int SalesStatusId { get; set; }

        /// <summary>
        /// The project's sales status; null when the service gave none.
        /// </summary>
        public string SalesStatusDefinition { get; set; }
        public IAddressDTO AddressDto { get; set; }
        public IBuilderContactDTO BuilderContactDto { get; set; }
        public IDealerContactDTO DealerContactDto { get; set; }
        public IDeliveryContactDTO DeliveryContactDto { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The project as this class (itself when it is one).
        /// </summary>
        public static ProjectData From(IProjectData project)
        {
            return project as ProjectData ?? new ProjectData
            {
                ProjectId = project.ProjectId,
                Name = project.Name,
                ProjectName = project.Name,
                OwningOrganizationId = project.OwningOrganizationId,
                BuilderId = project.BuilderId,
                DealerId = project.DealerId,
                PlanName = project.PlanName,
            };
        }

        /// <summary>
        /// The client's project as this class.
        /// </summary>
        public static ProjectData From(IProjectDTO dto)
        {
            return new ProjectData
            {
                ProjectId = dto.ProjectId,
                Name = dto.Name,
                ProjectName = dto.ProjectName,
                ProjectNumber = dto.ProjectNumber,
                ProjectType = dto.ProjectType,
                ProjectPriority = dto.ProjectPriority,
                ProjectStatus = dto.ProjectStatus,
                PurchaseOrderNumber = dto.PurchaseOrderNumber,
                SpecifierPlanNumber = dto.SpecifierPlanNumber,
                OwningOrganizationId = dto.OwningOrganizationId,
                BuilderId = dto.BuilderId,
                DealerId = dto.DealerId,
                BuildingOption = dto.BuildingOption,
                PlanName = dto.PlanName,
                Specifier = dto.Specifier,
                SalesStatusId = dto.SalesStatusId,
                SalesStatusDefinition = dto.SalesStatusDefinition,
                AddressDto = dto.AddressDto,
                BuilderContactDto = dto.BuilderContactDto,
                DealerContactDto = dto.DealerContactDto,
                DeliveryContactDto = dto.DeliveryContactDto,
            };
        }
    }

    /// <summary>
    /// A builder; also the client's transfer object for posting it.
    /// </summary>
    public class BuilderData : IBuilderData, IBuilderDTO
    {
        public int BuilderId { get; set; }
        public string Name { get; set; }
        public string CustomerNumber { get; set; }
        public string BuilderStatus { get; set; }
        public string ProjectsPerYear { get; set; }
        public int OwningOrganizationId { get; set; }
        public IAddressDTO AddressDto { get; set; }
        public long PhoneNumber { get; set; }
        public int DealerId { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// The builder as this class (itself when it is one).
        /// </summary>
        public static BuilderData From(IBuilderData builder)
        {
            return builder as BuilderData ?? new BuilderData { BuilderId = builder.BuilderId, Name = builder.Name };
        }

        /// <summary>
        /// The client's builder as this class.
        /// </summary>
        public static BuilderData From(IBuilderDTO dto)
        {
            return new BuilderData
            {
                BuilderId = dto.BuilderId,
                Name = dto.Name,
                CustomerNumber = dto.CustomerNumber,
                BuilderStatus = dto.BuilderStatus,
                ProjectsPerYear = dto.ProjectsPerYear,
                OwningOrganizationId = dto.OwningOrganizationId,
                AddressDto = dto.AddressDto,
                PhoneNumber = dto.PhoneNumber,
                DealerId = dto.DealerId,
            };
        }
    }

    /// <summary>
    /// A dealer (an organization).
    /// </summary>
    public class DealerData : IDealerData
    {
        public int OrganizationId { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
