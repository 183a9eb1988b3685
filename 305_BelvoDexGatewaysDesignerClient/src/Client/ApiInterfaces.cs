using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client
{
    // The classes behind the generated API interfaces (Generated_Api_Interfaces.cs), one per
    // controller of the cloud API. Each overload without a CancellationToken hands on to the one
    // with it; the routes are those of ApiInterfaceBase.

    public class AttributeApiInterface : ApiInterfaceBase, IAttributeApiInterface
    {
        public AttributeApiInterface(HttpClient httpClient)
            : base(httpClient, "Attribute")
        {
        }

        public Task<ICollection<AttributeDto>> ListAsync() => ListAsync(CancellationToken.None);

        public Task<ICollection<AttributeDto>> ListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<AttributeDto>>("List", cancellationToken);

        public Task<AttributeDto> GetValueAsync(AttributeValueRequestDto body) => GetValueAsync(body, CancellationToken.None);

        public Task<AttributeDto> GetValueAsync(AttributeValueRequestDto body, CancellationToken cancellationToken) => PostAsync<AttributeDto>("GetValue", body, cancellationToken);
    }

    public class AuthenticationApiInterface : ApiInterfaceBase, IAuthenticationApiInterface
    {
        public AuthenticationApiInterface(HttpClient httpClient)
            : base(httpClient, "Authentication")
        {
        }

        /// <summary>
        /// A sign-in the service refuses carries an AuthorizationControllerResult; any other error
        /// (a wrong address, say) is a plain API error.
        /// </summary>
        protected override BelvoDexApiException CreateException(int status, string message, string response)
        {
            Newtonsoft.Json.Linq.JObject body = null;
            try
            {
                body = Newtonsoft.Json.Linq.JObject.Parse(response ?? "");
            }
            catch (Newtonsoft.Json.JsonException)
            {
            }
            return body?[nameof(AuthorizationControllerResult.AreCredentialsValid)] == null
                ? base.CreateException(status, message, response)
                : new BelvoDexApiException<AuthorizationControllerResult>(message, status, body.ToObject<AuthorizationControllerResult>());
        }

        public Task<int> GetApiVersionAsync() => GetApiVersionAsync(CancellationToken.None);

        public Task<int> GetApiVersionAsync(CancellationToken cancellationToken) => GetAsync<int>("GetApiVersion", cancellationToken);

        public Task<Token> SignInJwtAsync(AuthorizationDto body) => SignInJwtAsync(body, CancellationToken.None);

        public Task<Token> SignInJwtAsync(AuthorizationDto body, CancellationToken cancellationToken) => PostAsync<Token>("SignInJwt", body, cancellationToken);

        public Task<Token> SignInRefreshTokenAsync(RefreshTokenDto body) => SignInRefreshTokenAsync(body, CancellationToken.None);

        public Task<Token> SignInRefreshTokenAsync(RefreshTokenDto body, CancellationToken cancellationToken) => PostAsync<Token>("SignInRefreshToken", body, cancellationToken);

        public Task<bool> SignOutAsync() => SignOutAsync(CancellationToken.None);

        public Task<bool> SignOutAsync(CancellationToken cancellationToken) => PostAsync<bool>("SignOut", null, cancellationToken);
    }

    public class ClientApiInterface : ApiInterfaceBase, IClientApiInterface
    {
        public ClientApiInterface(HttpClient httpClient)
            : base(httpClient, "Client")
        {
        }

        public Task<ICollection<ClientDto>> ListAsync() => ListAsync(CancellationToken.None);

        public Task<ICollection<ClientDto>> ListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<ClientDto>>("List", cancellationToken);

        public Task<ClientDto> GetByIdAsync(long id) => GetByIdAsync(id, CancellationToken.None);

        public Task<ClientDto> GetByIdAsync(long id, CancellationToken cancellationToken) => GetAsync<ClientDto>("GetById", cancellationToken, "id", id);

        public Task<ClientDto> GetByNameAsync(string name) => GetByNameAsync(name, CancellationToken.None);

        public Task<ClientDto> GetByNameAsync(string name, CancellationToken cancellationToken) => GetAsync<ClientDto>("GetByName", cancellationToken, "name", name);

        public Task<ClientDto> AddAsync(AddClientRequestDto body) => AddAsync(body, CancellationToken.None);

        public Task<ClientDto> AddAsync(AddClientRequestDto body, CancellationToken cancellationToken) => PostAsync<ClientDto>("Add", body, cancellationToken);
    }

    public class FabricatorApiInterface : ApiInterfaceBase, IFabricatorApiInterface
    {
        public FabricatorApiInterface(HttpClient httpClient)
            : base(httpClient, "Fabricator")
        {
        }

        public Task<ICollection<ClientFabricatorDto>> ClientFabricatorsNameListAsync() => ClientFabricatorsNameListAsync(CancellationToken.None);

        public Task<ICollection<ClientFabricatorDto>> ClientFabricatorsNameListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<ClientFabricatorDto>>("ClientFabricatorsNameList", cancellationToken);

        public Task<ClientFabricatorDto> GetClientFabricatorAsync(ClientFileRequestDto body) => GetClientFabricatorAsync(body, CancellationToken.None);

        public Task<ClientFabricatorDto> GetClientFabricatorAsync(ClientFileRequestDto body, CancellationToken cancellationToken) => PostAsync<ClientFabricatorDto>("GetClientFabricator", body, cancellationToken);

        public Task<ICollection<CompanyFabricatorDto>> CompanyFabricatorsNameListAsync() => CompanyFabricatorsNameListAsync(CancellationToken.None);

        public Task<ICollection<CompanyFabricatorDto>> CompanyFabricatorsNameListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<CompanyFabricatorDto>>("CompanyFabricatorsNameList", cancellationToken);

        public Task<CompanyFabricatorDto> GetCompanyFabricatorAsync(CompanyFileRequestDto body) => GetCompanyFabricatorAsync(body, CancellationToken.None);

        public Task<CompanyFabricatorDto> GetCompanyFabricatorAsync(CompanyFileRequestDto body, CancellationToken cancellationToken) => PostAsync<CompanyFabricatorDto>("GetCompanyFabricator", body, cancellationToken);
    }

    public class LormeNixEmberInstallerApiInterface : ApiInterfaceBase, ILormeNixEmberInstallerApiInterface
    {
        public LormeNixEmberInstallerApiInterface(HttpClient httpClient)
            : base(httpClient, "LormeNixEmberInstaller")
        {
        }

        public Task<string> EmeaLormeNixEmberInstallerDownloadUrlAsync(EmberInstallerRequestDto body) => EmeaLormeNixEmberInstallerDownloadUrlAsync(body, CancellationToken.None);

        public Task<string> EmeaLormeNixEmberInstallerDownloadUrlAsync(EmberInstallerRequestDto body, CancellationToken cancellationToken) => PostAsync<string>("EmeaLormeNixEmberInstallerDownloadUrl", body, cancellationToken);

        public Task<string> EmeaLormeNixEmberInstallerFilenameAsync() => EmeaLormeNixEmberInstallerFilenameAsync(CancellationToken.None);

        public Task<string> EmeaLormeNixEmberInstallerFilenameAsync(CancellationToken cancellationToken) => GetAsync<string>("EmeaLormeNixEmberInstallerFilename", cancellationToken);
    }

    public class MigrationApiInterface : ApiInterfaceBase, IMigrationApiInterface
    {
        public MigrationApiInterface(HttpClient httpClient)
            : base(httpClient, "Migration")
        {
        }

        public Task<MigrationClientDto> MigrateClientAsync(MigrationClientDto body) => MigrateClientAsync(body, CancellationToken.None);

        public Task<MigrationClientDto> MigrateClientAsync(MigrationClientDto body, CancellationToken cancellationToken) => PostAsync<MigrationClientDto>("MigrateClient", body, cancellationToken);

        public Task<MigrationCompanyDto> MigrateCompanyAsync(MigrationCompanyDto body) => MigrateCompanyAsync(body, CancellationToken.None);

        public Task<MigrationCompanyDto> MigrateCompanyAsync(MigrationCompanyDto body, CancellationToken cancellationToken) => PostAsync<MigrationCompanyDto>("MigrateCompany", body, cancellationToken);

        public Task<MigrationUserDto> MigrateUserAsync(MigrationUserDto body) => MigrateUserAsync(body, CancellationToken.None);

        public Task<MigrationUserDto> MigrateUserAsync(MigrationUserDto body, CancellationToken cancellationToken) => PostAsync<MigrationUserDto>("MigrateUser", body, cancellationToken);

        public Task<MigrationContactDto> MigrateContactAsync(MigrationContactDto body) => MigrateContactAsync(body, CancellationToken.None);

        public Task<MigrationContactDto> MigrateContactAsync(MigrationContactDto body, CancellationToken cancellationToken) => PostAsync<MigrationContactDto>("MigrateContact", body, cancellationToken);

        public Task<MigrationSalesItemDto> MigrateSalesItemAsync(MigrationSalesItemDto body) => MigrateSalesItemAsync(body, CancellationToken.None);

        public Task<MigrationSalesItemDto> MigrateSalesItemAsync(MigrationSalesItemDto body, CancellationToken cancellationToken) => PostAsync<MigrationSalesItemDto>("MigrateSalesItem", body, cancellationToken);

        public Task MigrateWorkItemMilestoneAsync(MigrationWorkItemMilestoneDto body) => MigrateWorkItemMilestoneAsync(body, CancellationToken.None);

        public Task MigrateWorkItemMilestoneAsync(MigrationWorkItemMilestoneDto body, CancellationToken cancellationToken) => PostAsync<object>("MigrateWorkItemMilestone", body, cancellationToken);

        public Task MigrateSalesItemMilestoneAsync(MigrationSalesItemMilestoneDto body) => MigrateSalesItemMilestoneAsync(body, CancellationToken.None);

        public Task MigrateSalesItemMilestoneAsync(MigrationSalesItemMilestoneDto body, CancellationToken cancellationToken) => PostAsync<object>("MigrateSalesItemMilestone", body, cancellationToken);
    }

    public class Model3dShareApiInterface : ApiInterfaceBase, IModel3dShareApiInterface
    {
        public Model3dShareApiInterface(HttpClient httpClient)
            : base(httpClient, "Model3dShare")
        {
        }

        public Task<ProjectShare3dDto> GetProjectAsync(SearchProject3dRequestDto body) => GetProjectAsync(body, CancellationToken.None);

        public Task<ProjectShare3dDto> GetProjectAsync(SearchProject3dRequestDto body, CancellationToken cancellationToken) => PostAsync<ProjectShare3dDto>("GetProject", body, cancellationToken);

        public Task CreateNewProjectAsync(Create3dProjectRequestDto body) => CreateNewProjectAsync(body, CancellationToken.None);

        public Task CreateNewProjectAsync(Create3dProjectRequestDto body, CancellationToken cancellationToken) => PostAsync<object>("CreateNewProject", body, cancellationToken);

        public Task UpdateModelThumbnailAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file) => UpdateModelThumbnailAsync(chunkIndex, totalCount, projectName, clientId, file, CancellationToken.None);

        public Task UpdateModelThumbnailAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file, CancellationToken cancellationToken) => UploadAsync<object>("UpdateModelThumbnail", file, cancellationToken, "chunkIndex", chunkIndex, "totalCount", totalCount, "projectName", projectName, "clientId", clientId);

        public Task UpdateModelChunkAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file) => UpdateModelChunkAsync(chunkIndex, totalCount, projectName, clientId, file, CancellationToken.None);

        public Task UpdateModelChunkAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file, CancellationToken cancellationToken) => UploadAsync<object>("UpdateModelChunk", file, cancellationToken, "chunkIndex", chunkIndex, "totalCount", totalCount, "projectName", projectName, "clientId", clientId);

        public Task UpdateModelSummaryAsync(UpdateModel3dShareModelSummaryDto body) => UpdateModelSummaryAsync(body, CancellationToken.None);

        public Task UpdateModelSummaryAsync(UpdateModel3dShareModelSummaryDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelSummary", body, cancellationToken);

        public Task UpdateModelLabelsAsync(UpdateModel3dShareModelLabelsDto body) => UpdateModelLabelsAsync(body, CancellationToken.None);

        public Task UpdateModelLabelsAsync(UpdateModel3dShareModelLabelsDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelLabels", body, cancellationToken);

        public Task UpdateModelBookmarksAsync(UpdateModel3dShareModelBookmarksDto body) => UpdateModelBookmarksAsync(body, CancellationToken.None);

        public Task UpdateModelBookmarksAsync(UpdateModel3dShareModelBookmarksDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelBookmarks", body, cancellationToken);

        public Task<string> GetModel3dShareUrlAsync(SearchProject3dRequestDto body) => GetModel3dShareUrlAsync(body, CancellationToken.None);

        public Task<string> GetModel3dShareUrlAsync(SearchProject3dRequestDto body, CancellationToken cancellationToken) => PostAsync<string>("GetModel3dShareUrl", body, cancellationToken);
    }

    public class ModelFileApiInterface : ApiInterfaceBase, IModelFileApiInterface
    {
        public ModelFileApiInterface(HttpClient httpClient)
            : base(httpClient, "ModelFile")
        {
        }

        public Task<bool> SetRevisionAsync(UpdateModelFileRevisionRequestDto body) => SetRevisionAsync(body, CancellationToken.None);

        public Task<bool> SetRevisionAsync(UpdateModelFileRevisionRequestDto body, CancellationToken cancellationToken) => PostAsync<bool>("SetRevision", body, cancellationToken);

        public Task<string> GetRevisionAsync(GetModelFileRevisionRequestDto body) => GetRevisionAsync(body, CancellationToken.None);

        public Task<string> GetRevisionAsync(GetModelFileRevisionRequestDto body, CancellationToken cancellationToken) => PostAsync<string>("GetRevision", body, cancellationToken);

        public Task<LeaseDetailsResponseDto> GetLeaseDetailsAsync(ModelFilesLeaseDetailsRequestDto body) => GetLeaseDetailsAsync(body, CancellationToken.None);

        public Task<LeaseDetailsResponseDto> GetLeaseDetailsAsync(ModelFilesLeaseDetailsRequestDto body, CancellationToken cancellationToken) => PostAsync<LeaseDetailsResponseDto>("GetLeaseDetails", body, cancellationToken);

        public Task<ModelFileLeaseResponseDto> AcquireLeaseAsync(ModelFileLeaseRequestDto body) => AcquireLeaseAsync(body, CancellationToken.None);

        public Task<ModelFileLeaseResponseDto> AcquireLeaseAsync(ModelFileLeaseRequestDto body, CancellationToken cancellationToken) => PostAsync<ModelFileLeaseResponseDto>("AcquireLease", body, cancellationToken);

        public Task<bool> ReleaseLeaseAsync(ModelFileLeaseRequestDto body) => ReleaseLeaseAsync(body, CancellationToken.None);

        public Task<bool> ReleaseLeaseAsync(ModelFileLeaseRequestDto body, CancellationToken cancellationToken) => PostAsync<bool>("ReleaseLease", body, cancellationToken);

        public Task<bool> BlobExistsAsync(ModelFileExistsRequestDto body) => BlobExistsAsync(body, CancellationToken.None);

        public Task<bool> BlobExistsAsync(ModelFileExistsRequestDto body, CancellationToken cancellationToken) => PostAsync<bool>("BlobExists", body, cancellationToken);

        public Task<bool> ModelFileExistsAsync(ModelFileExistsRequestDto body) => ModelFileExistsAsync(body, CancellationToken.None);

        public Task<bool> ModelFileExistsAsync(ModelFileExistsRequestDto body, CancellationToken cancellationToken) => PostAsync<bool>("ModelFileExists", body, cancellationToken);

        public Task UploadModelFileChunkAsync(string externalPath, string extension, int? chunkIndex, int? totalCount, long? projectId, FileParameter file) => UploadModelFileChunkAsync(externalPath, extension, chunkIndex, totalCount, projectId, file, CancellationToken.None);

        public Task UploadModelFileChunkAsync(string externalPath, string extension, int? chunkIndex, int? totalCount, long? projectId, FileParameter file, CancellationToken cancellationToken) => UploadAsync<object>("UploadModelFileChunk", file, cancellationToken, "externalPath", externalPath, "extension", extension, "chunkIndex", chunkIndex, "totalCount", totalCount, "projectId", projectId);

        public Task<ModelFileDto> GetModelFileAsync(ModelFileRequestDto body) => GetModelFileAsync(body, CancellationToken.None);

        public Task<ModelFileDto> GetModelFileAsync(ModelFileRequestDto body, CancellationToken cancellationToken) => PostAsync<ModelFileDto>("GetModelFile", body, cancellationToken);

        public Task<ICollection<ModelFileDto>> GetModelFilesByProjectIdAsync(long projectId) => GetModelFilesByProjectIdAsync(projectId, CancellationToken.None);

        public Task<ICollection<ModelFileDto>> GetModelFilesByProjectIdAsync(long projectId, CancellationToken cancellationToken) => GetAsync<ICollection<ModelFileDto>>("GetModelFilesByProjectId", cancellationToken, "projectId", projectId);
    }

    public class ProjectApiInterface : ApiInterfaceBase, IProjectApiInterface
    {
        public ProjectApiInterface(HttpClient httpClient)
            : base(httpClient, "Project")
        {
        }

        public Task<CreateNewProjectResponseDto> CreateNewProjectAsync(ProjectDto body) => CreateNewProjectAsync(body, CancellationToken.None);

        public Task<CreateNewProjectResponseDto> CreateNewProjectAsync(ProjectDto body, CancellationToken cancellationToken) => PostAsync<CreateNewProjectResponseDto>("CreateNewProject", body, cancellationToken);

        public Task<ModelFileDto> AddNewModelFileAsync(ModelFileDto body) => AddNewModelFileAsync(body, CancellationToken.None);

        public Task<ModelFileDto> AddNewModelFileAsync(ModelFileDto body, CancellationToken cancellationToken) => PostAsync<ModelFileDto>("AddNewModelFile", body, cancellationToken);

        public Task<SalesItemDto> GetSalesItemByIdAsync(long id) => GetSalesItemByIdAsync(id, CancellationToken.None);

        public Task<SalesItemDto> GetSalesItemByIdAsync(long id, CancellationToken cancellationToken) => GetAsync<SalesItemDto>("GetSalesItemById", cancellationToken, "id", id);

        public Task<ICollection<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId) => GetSalesItemsByProjectIdAsync(projectId, CancellationToken.None);

        public Task<ICollection<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId, CancellationToken cancellationToken) => GetAsync<ICollection<SalesItemDto>>("GetSalesItemsByProjectId", cancellationToken, "projectId", projectId);

        public Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference) => GetSalesItemByReferenceAsync(reference, CancellationToken.None);

        public Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference, CancellationToken cancellationToken) => GetAsync<SalesItemDto>("GetSalesItemByReference", cancellationToken, "reference", reference);

        public Task UpdateSalesItemAsync(UpdateSalesItemRequestDto body) => UpdateSalesItemAsync(body, CancellationToken.None);

        public Task UpdateSalesItemAsync(UpdateSalesItemRequestDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateSalesItem", body, cancellationToken);

        public Task SyncModelAsync(ModelSyncRequestDto body) => SyncModelAsync(body, CancellationToken.None);

        public Task SyncModelAsync(ModelSyncRequestDto body, CancellationToken cancellationToken) => PostAsync<object>("SyncModel", body, cancellationToken);

        public Task<string> GetModel3dUrlByProjectIdAsync(long projectId) => GetModel3dUrlByProjectIdAsync(projectId, CancellationToken.None);

        public Task<string> GetModel3dUrlByProjectIdAsync(long projectId, CancellationToken cancellationToken) => GetAsync<string>("GetModel3dUrlByProjectId", cancellationToken, "projectId", projectId);

        public Task UpdateModel3dThumbnailAsync(long? projectId, FileParameter thumbnailFile) => UpdateModel3dThumbnailAsync(projectId, thumbnailFile, CancellationToken.None);

        public Task UpdateModel3dThumbnailAsync(long? projectId, FileParameter thumbnailFile, CancellationToken cancellationToken) => UploadAsync<object>("UpdateModel3dThumbnail", thumbnailFile, cancellationToken, "projectId", projectId);

        public Task UpdateModel3dChunkAsync(long? projectId, int? chunkIndex, int? totalCount, FileParameter file) => UpdateModel3dChunkAsync(projectId, chunkIndex, totalCount, file, CancellationToken.None);

        public Task UpdateModel3dChunkAsync(long? projectId, int? chunkIndex, int? totalCount, FileParameter file, CancellationToken cancellationToken) => UploadAsync<object>("UpdateModel3dChunk", file, cancellationToken, "projectId", projectId, "chunkIndex", chunkIndex, "totalCount", totalCount);

        public Task UpdateModelSummaryAsync(UpdateModel3dModelSummaryDto body) => UpdateModelSummaryAsync(body, CancellationToken.None);

        public Task UpdateModelSummaryAsync(UpdateModel3dModelSummaryDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelSummary", body, cancellationToken);

        public Task UpdateModelLabelsAsync(UpdateModel3dModelLabelsDto body) => UpdateModelLabelsAsync(body, CancellationToken.None);

        public Task UpdateModelLabelsAsync(UpdateModel3dModelLabelsDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelLabels", body, cancellationToken);

        public Task UpdateModelBookmarksAsync(UpdateModel3dModelBookmarksDto body) => UpdateModelBookmarksAsync(body, CancellationToken.None);

        public Task UpdateModelBookmarksAsync(UpdateModel3dModelBookmarksDto body, CancellationToken cancellationToken) => PostAsync<object>("UpdateModelBookmarks", body, cancellationToken);

        public Task AddAttachmentAsync(long? salesItemId, FileParameter file) => AddAttachmentAsync(salesItemId, file, CancellationToken.None);

        public Task AddAttachmentAsync(long? salesItemId, FileParameter file, CancellationToken cancellationToken) => UploadAsync<object>("AddAttachment", file, cancellationToken, "salesItemId", salesItemId);

        public Task<AttachmentDto> GetAttachmentAsync(SalesItemFileRequestDto body) => GetAttachmentAsync(body, CancellationToken.None);

        public Task<AttachmentDto> GetAttachmentAsync(SalesItemFileRequestDto body, CancellationToken cancellationToken) => PostAsync<AttachmentDto>("GetAttachment", body, cancellationToken);

        public Task<ICollection<ProductionSetDto>> AddProductionSetAsync(ProductionSetRequestDto body) => AddProductionSetAsync(body, CancellationToken.None);

        public Task<ICollection<ProductionSetDto>> AddProductionSetAsync(ProductionSetRequestDto body, CancellationToken cancellationToken) => PostAsync<ICollection<ProductionSetDto>>("AddProductionSet", body, cancellationToken);

        public Task<AddressDto> GetProjectAddressByProjectIdAsync(long projectId) => GetProjectAddressByProjectIdAsync(projectId, CancellationToken.None);

        public Task<AddressDto> GetProjectAddressByProjectIdAsync(long projectId, CancellationToken cancellationToken) => GetAsync<AddressDto>("GetProjectAddressByProjectId", cancellationToken, "projectId", projectId);
    }

    public class SeedApiInterface : ApiInterfaceBase, ISeedApiInterface
    {
        public SeedApiInterface(HttpClient httpClient)
            : base(httpClient, "Seed")
        {
        }

        public Task<bool> ClearAsync() => ClearAsync(CancellationToken.None);

        public Task<bool> ClearAsync(CancellationToken cancellationToken) => PostAsync<bool>("Clear", null, cancellationToken);

        public Task<SeedClientDto> AddOrGetClientAsync(SeedClientDto body) => AddOrGetClientAsync(body, CancellationToken.None);

        public Task<SeedClientDto> AddOrGetClientAsync(SeedClientDto body, CancellationToken cancellationToken) => PostAsync<SeedClientDto>("AddOrGetClient", body, cancellationToken);

        public Task<SeedCompanyDto> AddOrGetCompanyAsync(SeedCompanyDto body) => AddOrGetCompanyAsync(body, CancellationToken.None);

        public Task<SeedCompanyDto> AddOrGetCompanyAsync(SeedCompanyDto body, CancellationToken cancellationToken) => PostAsync<SeedCompanyDto>("AddOrGetCompany", body, cancellationToken);

        public Task<SeedUserDto> AddOrGetUserAsync(SeedUserDto body) => AddOrGetUserAsync(body, CancellationToken.None);

        public Task<SeedUserDto> AddOrGetUserAsync(SeedUserDto body, CancellationToken cancellationToken) => PostAsync<SeedUserDto>("AddOrGetUser", body, cancellationToken);
    }

    public class TemplateApiInterface : ApiInterfaceBase, ITemplateApiInterface
    {
        public TemplateApiInterface(HttpClient httpClient)
            : base(httpClient, "Template")
        {
        }

        public Task<ICollection<ClientTemplateDto>> ClientTemplatesNameListAsync() => ClientTemplatesNameListAsync(CancellationToken.None);

        public Task<ICollection<ClientTemplateDto>> ClientTemplatesNameListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<ClientTemplateDto>>("ClientTemplatesNameList", cancellationToken);

        public Task<ClientTemplateDto> GetClientTemplateAsync(ClientFileRequestDto body) => GetClientTemplateAsync(body, CancellationToken.None);

        public Task<ClientTemplateDto> GetClientTemplateAsync(ClientFileRequestDto body, CancellationToken cancellationToken) => PostAsync<ClientTemplateDto>("GetClientTemplate", body, cancellationToken);

        public Task<ICollection<CompanyTemplateDto>> CompanyTemplatesNameListAsync() => CompanyTemplatesNameListAsync(CancellationToken.None);

        public Task<ICollection<CompanyTemplateDto>> CompanyTemplatesNameListAsync(CancellationToken cancellationToken) => GetAsync<ICollection<CompanyTemplateDto>>("CompanyTemplatesNameList", cancellationToken);

        public Task<CompanyTemplateDto> GetCompanyTemplateAsync(CompanyFileRequestDto body) => GetCompanyTemplateAsync(body, CancellationToken.None);

        public Task<CompanyTemplateDto> GetCompanyTemplateAsync(CompanyFileRequestDto body, CancellationToken cancellationToken) => PostAsync<CompanyTemplateDto>("GetCompanyTemplate", body, cancellationToken);
    }

    public class TrackingPointApiInterface : ApiInterfaceBase, ITrackingPointApiInterface
    {
        public TrackingPointApiInterface(HttpClient httpClient)
            : base(httpClient, "TrackingPoint")
        {
        }

        public Task<ICollection<WorkItemTrackingPointDto>> GetWorkItemTrackingPointsByRegionAsync(LormeNixRegion region) => GetWorkItemTrackingPointsByRegionAsync(region, CancellationToken.None);

        public Task<ICollection<WorkItemTrackingPointDto>> GetWorkItemTrackingPointsByRegionAsync(LormeNixRegion region, CancellationToken cancellationToken) => GetAsync<ICollection<WorkItemTrackingPointDto>>("GetWorkItemTrackingPointsByRegion", cancellationToken, "region", region);

        public Task<ICollection<SalesItemTrackingPointDto>> GetSalesItemTrackingPointsByRegionAsync(LormeNixRegion region) => GetSalesItemTrackingPointsByRegionAsync(region, CancellationToken.None);

        public Task<ICollection<SalesItemTrackingPointDto>> GetSalesItemTrackingPointsByRegionAsync(LormeNixRegion region, CancellationToken cancellationToken) => GetAsync<ICollection<SalesItemTrackingPointDto>>("GetSalesItemTrackingPointsByRegion", cancellationToken, "region", region);
    }

}
