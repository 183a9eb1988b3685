/*
 * Declares the asynchronous operations of the remote designer API as twelve interfaces, one per
 * area of the service. Every operation comes as a pair of overloads that differ only by a trailing
 * CancellationToken. Requests travel as DTO bodies, plain ids or strings, or as multipart fields
 * made of nullable values plus a FileParameter. Every method returns a Task, either bare or
 * carrying a DTO, a collection of DTOs, a string, a bool or an int.
 */
namespace BelvoDex.Gateways.Designer.Client
{
  using System = global::System;

  /// <summary>
  /// Attribute operations: ListAsync takes no input and yields a collection of AttributeDto, while
  /// GetValueAsync sends an AttributeValueRequestDto body and yields a single AttributeDto, so both
  /// return the same DTO shape.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IAttributeApiInterface
  {
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<AttributeDto>> ListAsync();

    /// <summary>
    /// The token overload is the full form of each pair; the contract does not say how the shorter
    /// overload relates to it, so an implementation has to keep the two consistent itself.
    /// </summary>
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<AttributeDto>> ListAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<AttributeDto> GetValueAsync(AttributeValueRequestDto body);

    System.Threading.Tasks.Task<AttributeDto> GetValueAsync(AttributeValueRequestDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Authentication operations: two sign-in routes both yield a Token, one from an AuthorizationDto
  /// body and one from a RefreshTokenDto body. SignOutAsync takes no body and reports its outcome
  /// as a bool, and GetApiVersionAsync returns the version as a plain int.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IAuthenticationApiInterface
  {
    System.Threading.Tasks.Task<int> GetApiVersionAsync();

    System.Threading.Tasks.Task<int> GetApiVersionAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<Token> SignInJwtAsync(AuthorizationDto body);

    System.Threading.Tasks.Task<Token> SignInJwtAsync(AuthorizationDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<Token> SignInRefreshTokenAsync(RefreshTokenDto body);

    System.Threading.Tasks.Task<Token> SignInRefreshTokenAsync(RefreshTokenDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<bool> SignOutAsync();

    System.Threading.Tasks.Task<bool> SignOutAsync(System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Client operations: list all clients, fetch one by numeric id or by name, or create one from an
  /// AddClientRequestDto. Every single-item call returns ClientDto, so AddAsync hands back the same
  /// shape as the lookups.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IClientApiInterface
  {
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientDto>> ListAsync();

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientDto>> ListAsync(System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The id here is a non-nullable long, unlike the nullable ids taken by the multipart upload
    /// methods further down.
    /// </summary>
    System.Threading.Tasks.Task<ClientDto> GetByIdAsync(long id);

    System.Threading.Tasks.Task<ClientDto> GetByIdAsync(long id, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<ClientDto> GetByNameAsync(string name);

    System.Threading.Tasks.Task<ClientDto> GetByNameAsync(string name, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<ClientDto> AddAsync(AddClientRequestDto body);

    System.Threading.Tasks.Task<ClientDto> AddAsync(AddClientRequestDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Fabricator operations split into a client side and a company side that mirror each other: a
  /// name-list call that returns a collection, and a get call that takes ClientFileRequestDto or
  /// CompanyFileRequestDto.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IFabricatorApiInterface
  {
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientFabricatorDto>> ClientFabricatorsNameListAsync();

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientFabricatorDto>> ClientFabricatorsNameListAsync(System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// ClientFileRequestDto is also the request type of
    /// ITemplateApiInterface.GetClientTemplateAsync, so one request shape serves both fabricators
    /// and templates.
    /// </summary>
    System.Threading.Tasks.Task<ClientFabricatorDto> GetClientFabricatorAsync(ClientFileRequestDto body);

    System.Threading.Tasks.Task<ClientFabricatorDto> GetClientFabricatorAsync(ClientFileRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CompanyFabricatorDto>> CompanyFabricatorsNameListAsync();

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CompanyFabricatorDto>> CompanyFabricatorsNameListAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<CompanyFabricatorDto> GetCompanyFabricatorAsync(CompanyFileRequestDto body);

    System.Threading.Tasks.Task<CompanyFabricatorDto> GetCompanyFabricatorAsync(CompanyFileRequestDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Both operations return plain strings: a download URL for an EmberInstallerRequestDto body and,
  /// with no input, a filename. The contract does not link the two calls, so a caller that needs
  /// both must issue two requests.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface ILormeNixEmberInstallerApiInterface
  {
    System.Threading.Tasks.Task<string> EmeaLormeNixEmberInstallerDownloadUrlAsync(EmberInstallerRequestDto body);

    System.Threading.Tasks.Task<string> EmeaLormeNixEmberInstallerDownloadUrlAsync(EmberInstallerRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<string> EmeaLormeNixEmberInstallerFilenameAsync();

    System.Threading.Tasks.Task<string> EmeaLormeNixEmberInstallerFilenameAsync(System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Migration operations: five take a migration DTO and return a DTO of the same type. The two
  /// milestone methods return a bare Task, so the caller learns only whether the call completed or
  /// failed.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IMigrationApiInterface
  {
    System.Threading.Tasks.Task<MigrationClientDto> MigrateClientAsync(MigrationClientDto body);

    System.Threading.Tasks.Task<MigrationClientDto> MigrateClientAsync(MigrationClientDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<MigrationCompanyDto> MigrateCompanyAsync(MigrationCompanyDto body);

    System.Threading.Tasks.Task<MigrationCompanyDto> MigrateCompanyAsync(MigrationCompanyDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<MigrationUserDto> MigrateUserAsync(MigrationUserDto body);

    System.Threading.Tasks.Task<MigrationUserDto> MigrateUserAsync(MigrationUserDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<MigrationContactDto> MigrateContactAsync(MigrationContactDto body);

    System.Threading.Tasks.Task<MigrationContactDto> MigrateContactAsync(MigrationContactDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<MigrationSalesItemDto> MigrateSalesItemAsync(MigrationSalesItemDto body);

    System.Threading.Tasks.Task<MigrationSalesItemDto> MigrateSalesItemAsync(MigrationSalesItemDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task MigrateWorkItemMilestoneAsync(MigrationWorkItemMilestoneDto body);

    System.Threading.Tasks.Task MigrateWorkItemMilestoneAsync(MigrationWorkItemMilestoneDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task MigrateSalesItemMilestoneAsync(MigrationSalesItemMilestoneDto body);

    System.Threading.Tasks.Task MigrateSalesItemMilestoneAsync(MigrationSalesItemMilestoneDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// 3D-share operations: reads are keyed by SearchProject3dRequestDto, and the summary, labels and
  /// bookmarks updates each use their own DTO. Thumbnail and model uploads are multipart calls that
  /// carry one FileParameter plus chunkIndex, totalCount, projectName and clientId, with every
  /// value-type field nullable.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IModel3dShareApiInterface
  {
    System.Threading.Tasks.Task<ProjectShare3dDto> GetProjectAsync(SearchProject3dRequestDto body);

    System.Threading.Tasks.Task<ProjectShare3dDto> GetProjectAsync(SearchProject3dRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Takes a Create3dProjectRequestDto and returns a bare Task, while the same-named method on
    /// IProjectApiInterface takes ProjectDto and returns CreateNewProjectResponseDto, so the two
    /// are not interchangeable.
    /// </summary>
    System.Threading.Tasks.Task CreateNewProjectAsync(Create3dProjectRequestDto body);

    System.Threading.Tasks.Task CreateNewProjectAsync(Create3dProjectRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// UpdateModelThumbnailAsync and UpdateModelChunkAsync have identical parameter lists, so
    /// calling the wrong one still compiles; only the method name sets which upload is made.
    /// </summary>
    System.Threading.Tasks.Task UpdateModelThumbnailAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file);

    System.Threading.Tasks.Task UpdateModelThumbnailAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelChunkAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file);

    System.Threading.Tasks.Task UpdateModelChunkAsync(int? chunkIndex, int? totalCount, string projectName, long? clientId, FileParameter file, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The summary, labels and bookmarks updates take Model3dShare DTOs and return a bare Task;
    /// their IProjectApiInterface namesakes take Model3d DTOs of different types.
    /// </summary>
    System.Threading.Tasks.Task UpdateModelSummaryAsync(UpdateModel3dShareModelSummaryDto body);

    System.Threading.Tasks.Task UpdateModelSummaryAsync(UpdateModel3dShareModelSummaryDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelLabelsAsync(UpdateModel3dShareModelLabelsDto body);

    System.Threading.Tasks.Task UpdateModelLabelsAsync(UpdateModel3dShareModelLabelsDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelBookmarksAsync(UpdateModel3dShareModelBookmarksDto body);

    System.Threading.Tasks.Task UpdateModelBookmarksAsync(UpdateModel3dShareModelBookmarksDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Takes the same SearchProject3dRequestDto as GetProjectAsync, so one request value can drive
    /// both the project lookup and the URL lookup.
    /// </summary>
    System.Threading.Tasks.Task<string> GetModel3dShareUrlAsync(SearchProject3dRequestDto body);

    System.Threading.Tasks.Task<string> GetModel3dShareUrlAsync(SearchProject3dRequestDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Model-file operations: getting and setting the revision, lease details, acquiring and
  /// releasing a lease, two existence checks, chunked upload, and lookups by request or by project
  /// id. Several results come back as bool, while AcquireLeaseAsync returns a
  /// ModelFileLeaseResponseDto.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IModelFileApiInterface
  {
    /// <summary>
    /// SetRevisionAsync reports success as a bool and GetRevisionAsync returns the revision as a
    /// string; each has its own request DTO.
    /// </summary>
    System.Threading.Tasks.Task<bool> SetRevisionAsync(UpdateModelFileRevisionRequestDto body);

    System.Threading.Tasks.Task<bool> SetRevisionAsync(UpdateModelFileRevisionRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<string> GetRevisionAsync(GetModelFileRevisionRequestDto body);

    System.Threading.Tasks.Task<string> GetRevisionAsync(GetModelFileRevisionRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<LeaseDetailsResponseDto> GetLeaseDetailsAsync(ModelFilesLeaseDetailsRequestDto body);

    System.Threading.Tasks.Task<LeaseDetailsResponseDto> GetLeaseDetailsAsync(ModelFilesLeaseDetailsRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// AcquireLeaseAsync and ReleaseLeaseAsync take the same ModelFileLeaseRequestDto, so the
    /// request used to acquire a lease can be reused to release it; the interface enforces no order
    /// between the two.
    /// </summary>
    System.Threading.Tasks.Task<ModelFileLeaseResponseDto> AcquireLeaseAsync(ModelFileLeaseRequestDto body);

    System.Threading.Tasks.Task<ModelFileLeaseResponseDto> AcquireLeaseAsync(ModelFileLeaseRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<bool> ReleaseLeaseAsync(ModelFileLeaseRequestDto body);

    System.Threading.Tasks.Task<bool> ReleaseLeaseAsync(ModelFileLeaseRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// BlobExistsAsync and ModelFileExistsAsync take the same ModelFileExistsRequestDto and both
    /// return bool, so only the operation name tells them apart.
    /// </summary>
    System.Threading.Tasks.Task<bool> BlobExistsAsync(ModelFileExistsRequestDto body);

    System.Threading.Tasks.Task<bool> BlobExistsAsync(ModelFileExistsRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<bool> ModelFileExistsAsync(ModelFileExistsRequestDto body);

    System.Threading.Tasks.Task<bool> ModelFileExistsAsync(ModelFileExistsRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The target of the chunked upload is given by externalPath, extension and a nullable
    /// projectId rather than by a request DTO, with chunkIndex and totalCount sent alongside each
    /// FileParameter.
    /// </summary>
    System.Threading.Tasks.Task UploadModelFileChunkAsync(string externalPath, string extension, int? chunkIndex, int? totalCount, long? projectId, FileParameter file);

    System.Threading.Tasks.Task UploadModelFileChunkAsync(string externalPath, string extension, int? chunkIndex, int? totalCount, long? projectId, FileParameter file, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<ModelFileDto> GetModelFileAsync(ModelFileRequestDto body);

    System.Threading.Tasks.Task<ModelFileDto> GetModelFileAsync(ModelFileRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ModelFileDto>> GetModelFilesByProjectIdAsync(long projectId);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ModelFileDto>> GetModelFilesByProjectIdAsync(long projectId, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Project operations covering project creation, model files, sales items, 3D model data,
  /// attachments, production sets and the project address. Lookups take a numeric id, a project id
  /// or a reference string, and uploads take a nullable id together with a FileParameter.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface IProjectApiInterface
  {
    System.Threading.Tasks.Task<CreateNewProjectResponseDto> CreateNewProjectAsync(ProjectDto body);

    System.Threading.Tasks.Task<CreateNewProjectResponseDto> CreateNewProjectAsync(ProjectDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// Sends and returns ModelFileDto, the same type that IModelFileApiInterface returns from its
    /// lookups.
    /// </summary>
    System.Threading.Tasks.Task<ModelFileDto> AddNewModelFileAsync(ModelFileDto body);

    System.Threading.Tasks.Task<ModelFileDto> AddNewModelFileAsync(ModelFileDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// A sales item can be found by id, by reference string, or as part of a project-id collection;
    /// SalesItemMetaData in this document holds both a reference and an id, so either single lookup
    /// can start from it.
    /// </summary>
    System.Threading.Tasks.Task<SalesItemDto> GetSalesItemByIdAsync(long id);

    System.Threading.Tasks.Task<SalesItemDto> GetSalesItemByIdAsync(long id, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference);

    System.Threading.Tasks.Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateSalesItemAsync(UpdateSalesItemRequestDto body);

    System.Threading.Tasks.Task UpdateSalesItemAsync(UpdateSalesItemRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task SyncModelAsync(ModelSyncRequestDto body);

    System.Threading.Tasks.Task SyncModelAsync(ModelSyncRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<string> GetModel3dUrlByProjectIdAsync(long projectId);

    System.Threading.Tasks.Task<string> GetModel3dUrlByProjectIdAsync(long projectId, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// The thumbnail upload takes one FileParameter with no chunk fields, while
    /// UpdateModel3dChunkAsync adds chunkIndex and totalCount; here projectId comes first, unlike
    /// the 3D-share uploads where projectName and clientId follow the chunk fields.
    /// </summary>
    System.Threading.Tasks.Task UpdateModel3dThumbnailAsync(long? projectId, FileParameter thumbnailFile);

    System.Threading.Tasks.Task UpdateModel3dThumbnailAsync(long? projectId, FileParameter thumbnailFile, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModel3dChunkAsync(long? projectId, int? chunkIndex, int? totalCount, FileParameter file);

    System.Threading.Tasks.Task UpdateModel3dChunkAsync(long? projectId, int? chunkIndex, int? totalCount, FileParameter file, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelSummaryAsync(UpdateModel3dModelSummaryDto body);

    System.Threading.Tasks.Task UpdateModelSummaryAsync(UpdateModel3dModelSummaryDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelLabelsAsync(UpdateModel3dModelLabelsDto body);

    System.Threading.Tasks.Task UpdateModelLabelsAsync(UpdateModel3dModelLabelsDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task UpdateModelBookmarksAsync(UpdateModel3dModelBookmarksDto body);

    System.Threading.Tasks.Task UpdateModelBookmarksAsync(UpdateModel3dModelBookmarksDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// AddAttachmentAsync uploads by a nullable salesItemId and returns nothing, while
    /// GetAttachmentAsync reads through a SalesItemFileRequestDto and returns an AttachmentDto.
    /// </summary>
    System.Threading.Tasks.Task AddAttachmentAsync(long? salesItemId, FileParameter file);

    System.Threading.Tasks.Task AddAttachmentAsync(long? salesItemId, FileParameter file, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<AttachmentDto> GetAttachmentAsync(SalesItemFileRequestDto body);

    System.Threading.Tasks.Task<AttachmentDto> GetAttachmentAsync(SalesItemFileRequestDto body, System.Threading.CancellationToken cancellationToken);

    /// <summary>
    /// One ProductionSetRequestDto yields a collection of ProductionSetDto, not a single item.
    /// </summary>
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ProductionSetDto>> AddProductionSetAsync(ProductionSetRequestDto body);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ProductionSetDto>> AddProductionSetAsync(ProductionSetRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<AddressDto> GetProjectAddressByProjectIdAsync(long projectId);

    System.Threading.Tasks.Task<AddressDto> GetProjectAddressByProjectIdAsync(long projectId, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Seed operations: ClearAsync reports its outcome as a bool, and the three AddOrGet methods each
  /// send a seed DTO for a client, company or user and return a DTO of the same type.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface ISeedApiInterface
  {
    System.Threading.Tasks.Task<bool> ClearAsync();

    System.Threading.Tasks.Task<bool> ClearAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<SeedClientDto> AddOrGetClientAsync(SeedClientDto body);

    System.Threading.Tasks.Task<SeedClientDto> AddOrGetClientAsync(SeedClientDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<SeedCompanyDto> AddOrGetCompanyAsync(SeedCompanyDto body);

    System.Threading.Tasks.Task<SeedCompanyDto> AddOrGetCompanyAsync(SeedCompanyDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<SeedUserDto> AddOrGetUserAsync(SeedUserDto body);

    System.Threading.Tasks.Task<SeedUserDto> AddOrGetUserAsync(SeedUserDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Template operations mirror IFabricatorApiInterface: client and company name lists, plus single
  /// gets by ClientFileRequestDto or CompanyFileRequestDto.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface ITemplateApiInterface
  {
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientTemplateDto>> ClientTemplatesNameListAsync();

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ClientTemplateDto>> ClientTemplatesNameListAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<ClientTemplateDto> GetClientTemplateAsync(ClientFileRequestDto body);

    System.Threading.Tasks.Task<ClientTemplateDto> GetClientTemplateAsync(ClientFileRequestDto body, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CompanyTemplateDto>> CompanyTemplatesNameListAsync();

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<CompanyTemplateDto>> CompanyTemplatesNameListAsync(System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<CompanyTemplateDto> GetCompanyTemplateAsync(CompanyFileRequestDto body);

    System.Threading.Tasks.Task<CompanyTemplateDto> GetCompanyTemplateAsync(CompanyFileRequestDto body, System.Threading.CancellationToken cancellationToken);

  }

  /// <summary>
  /// Tracking-point operations filter by a LormeNixRegion value and return collections, one of
  /// work-item tracking points and one of sales-item tracking points.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "13.10.7.0 (NJsonSchema v10.3.9.0 (Newtonsoft.Json v12.0.0.0))")]
  public interface ITrackingPointApiInterface
  {
    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<WorkItemTrackingPointDto>> GetWorkItemTrackingPointsByRegionAsync(LormeNixRegion region);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<WorkItemTrackingPointDto>> GetWorkItemTrackingPointsByRegionAsync(LormeNixRegion region, System.Threading.CancellationToken cancellationToken);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SalesItemTrackingPointDto>> GetSalesItemTrackingPointsByRegionAsync(LormeNixRegion region);

    System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SalesItemTrackingPointDto>> GetSalesItemTrackingPointsByRegionAsync(LormeNixRegion region, System.Threading.CancellationToken cancellationToken);

  }
}
