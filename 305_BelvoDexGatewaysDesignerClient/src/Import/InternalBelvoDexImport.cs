/*
 * Wraps one cloud client and logger, both fixed at construction and shared by every method, and
 * turns each lookup into an awaited call chain. The lookups cover clients, sales items,
 * configuration files, attachments, model files and attributes, and each returns DTOs, lists or
 * temporary file wrappers. No other state is kept between calls, so methods can be called in any
 * order. For configuration files, the generic type argument is compared against four concrete DTO
 * types to pick the endpoint. GetGeneralProjectInformationAsync combines the sales item and client
 * helpers into one result with a status code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Linq;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Helpers;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Import
{
    /// <summary>
    /// Every method except GetGeneralProjectInformationAsync returns null both when no cloud client
    /// was given and when an BelvoDexApiException is caught and logged. Other exceptions propagate
    /// to the caller.
    /// </summary>
    internal class InternalBelvoDexImport
    {
        private readonly IBelvoDexClient _cloudApi;
        private ILogger Logger { get; }

        public InternalBelvoDexImport(IBelvoDexClient cloudApi, ILogger logger)
        {
            _cloudApi = cloudApi;
            Logger = logger;
        }

        /// <summary>
        /// Copies the API's sequence into a list so callers get an indexable result. A null
        /// sequence from ListAsync would make ToList throw ArgumentNullException, and that
        /// exception propagates.
        /// </summary>
        public async Task<IList<ClientDto>> GetAvailableClientsAsync()
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var clients = await _cloudApi.ClientApi.ListAsync();
                return clients.ToList();
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Leaves the lookup by reference to SalesItemHelper, which also receives the logger, and
        /// passes its result through unchanged, null included.
        /// </summary>
        public async Task<SalesItemDto> GetSalesItemByReferenceAsync(string reference)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var si = await SalesItemHelper.TryGetSalesItemAsync(_cloudApi, reference, Logger);

                return si;
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Calls the project API directly by numeric id with no helper, so a not-found outcome is
        /// whatever that API returns or throws.
        /// </summary>
        public async Task<SalesItemDto> GetSalesItemByIdAsync(long salesItemId)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var si = await _cloudApi.ProjectApi.GetSalesItemByIdAsync(salesItemId);

                return si;
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks up the client in two steps: it resolves the sales item by reference, then fetches
        /// the client by that item's ClientId. An unresolved sales item stops the method before the
        /// second call. An API exception in either step is caught by the same handler.
        /// </summary>
        public async Task<ClientDto> GetClientBySalesItemReferenceAsync(string reference)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var salesItem = await SalesItemHelper.TryGetSalesItemAsync(_cloudApi, reference, Logger);
                if (salesItem == null)
                    return null;

                return await ClientHelper.GetClientByIdAsync(_cloudApi, salesItem.ClientId, Logger);
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// How a name matches a client, including duplicates or case, is decided by ClientHelper
        /// rather than here.
        /// </summary>
        public async Task<ClientDto> GetClientByNameAsync(string clientName)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                return await ClientHelper.GetClientByNameAsync(_cloudApi, clientName, Logger);
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Picks the listing endpoint by exact type equality, so a subclass of a handled DTO
        /// matches no branch and reaches the exception. Client types record ClientId with the
        /// Client owner, and company types record CompanyId with the Company owner. For example,
        /// TFile = CompanyTemplateDto calls CompanyTemplatesNameListAsync and maps each entry to
        /// (Filename, Id, CompanyId, Company).
        /// </summary>
        public async Task<IList<CloudFileListItem>> GetAvailableConfigFilesListItemsAsync<TFile>() where TFile : BaseFileDto
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var fileType = typeof(TFile);

                if (fileType == typeof(ClientFabricatorDto))
                {
                    var files = await _cloudApi.FabricatorApi.ClientFabricatorsNameListAsync();
                    return files.ToList().Select(f => new CloudFileListItem(f.Filename, f.Id, f.ClientId, CloudConfigFileOwner.Client)).ToList();
                }
                if (fileType == typeof(CompanyFabricatorDto))
                {
                    var files = await _cloudApi.FabricatorApi.CompanyFabricatorsNameListAsync();
                    return files.ToList().Select(f => new CloudFileListItem(f.Filename, f.Id, f.CompanyId, CloudConfigFileOwner.Company)).ToList();
                }
                if (fileType == typeof(ClientTemplateDto))
                {
                    var files = await _cloudApi.TemplateApi.ClientTemplatesNameListAsync();
                    return files.ToList().Select(f => new CloudFileListItem(f.Filename, f.Id, f.ClientId, CloudConfigFileOwner.Client)).ToList();
                }
                if (fileType == typeof(CompanyTemplateDto))
                {
                    var files = await _cloudApi.TemplateApi.CompanyTemplatesNameListAsync();
                    return files.ToList().Select(f => new CloudFileListItem(f.Filename, f.Id, f.CompanyId, CloudConfigFileOwner.Company)).ToList();
                }

                // InvalidOperationException is not the caught exception type, so an unhandled
                // TFile reaches the caller instead of producing null.
                throw new InvalidOperationException($"BelvoDexFileOwnerType {fileType} is not handled.");
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Uses the same type dispatch as the listing method but fetches one file by id.
        /// downloadContent is forwarded in the request, so the API decides whether contents are
        /// included. Each branch takes ClientId or CompanyId as the owner id, along with Revision
        /// and ContentMd5.
        /// </summary>
        public async Task<TemporaryFileConfig<ConfigFileMetaData>> GetConfigFileAsync<TFile>(long id, bool downloadContent) where TFile : BaseFileDto
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var fileType = typeof(TFile);

                // Every branch that neither returns nor throws assigns all three locals, which
                // lets the compiler accept their use at the final return.
                ConfigFileMetaData configFileMetaData;
                string filename;
                byte[] contents;

                if (fileType == typeof(ClientFabricatorDto))
                {
                    var request = new ClientFileRequestDto { FileId = id, DownloadContent = downloadContent};
                    var file = await _cloudApi.FabricatorApi.GetClientFabricatorAsync(request);
                    // A missing file gives null, just like the no-client and API-error cases, so
                    // callers cannot tell these apart from the return value.
                    if(file == null)
                        return null;

                    configFileMetaData = new ConfigFileMetaData(file.ClientId, file.Revision, file.ContentMd5);
                    filename = file.Filename;
                    contents = file.Contents;
                }
                else if (fileType == typeof(CompanyFabricatorDto))
                {
                    var request = new CompanyFileRequestDto { FileId = id, DownloadContent = downloadContent};
                    var file = await _cloudApi.FabricatorApi.GetCompanyFabricatorAsync(request);
                    if(file == null)
                        return null;

                    configFileMetaData = new ConfigFileMetaData(file.CompanyId, file.Revision, file.ContentMd5);
                    filename = file.Filename;
                    contents = file.Contents;
                }
                else if (fileType == typeof(ClientTemplateDto))
                {
                    var request = new ClientFileRequestDto { FileId = id, DownloadContent = downloadContent};
                    var file = await _cloudApi.TemplateApi.GetClientTemplateAsync(request);
                    if(file == null)
                        return null;

                    configFileMetaData = new ConfigFileMetaData(file.ClientId, file.Revision, file.ContentMd5);
                    filename = file.Filename;
                    contents = file.Contents;
                }
                else if (fileType == typeof(CompanyTemplateDto))
                {
                    var request = new CompanyFileRequestDto { FileId = id, DownloadContent = downloadContent};
                    var file = await _cloudApi.TemplateApi.GetCompanyTemplateAsync(request);
                    if(file == null)
                        return null;

                    configFileMetaData = new ConfigFileMetaData(file.CompanyId, file.Revision, file.ContentMd5);
                    filename = file.Filename;
                    contents = file.Contents;
                }
                else
                {
                    throw new InvalidOperationException($"{fileType} is not handled.");
                }

                // Contents are taken straight from the DTO, so with downloadContent false the
                // wrapper holds whatever the API sent back for them.
                return new TemporaryFileConfig<ConfigFileMetaData>(filename, contents, configFileMetaData);
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches a sales item attachment and keeps the sales item's reference and id as the
        /// wrapper's metadata.
        /// </summary>
        public async Task<TemporaryFileConfig<SalesItemMetaData>> GetAttachmentAsync(long id, bool downloadContent)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var request = new SalesItemFileRequestDto { FileId = id, DownloadContent = downloadContent};
                var file = await _cloudApi.ProjectApi.GetAttachmentAsync(request);
                if(file == null)
                    return null;

                var salesItemMetaData = new SalesItemMetaData(file.SalesItemReference, file.SalesItemId);

                return new TemporaryFileConfig<SalesItemMetaData>(file.Filename, file.Contents, salesItemMetaData);
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the URL string exactly as the project API gives it, with no parsing or checking
        /// here.
        /// </summary>
        public async Task<string> Get3DModelUrlAsync(long projectId)
        {
            try
            {
                if (_cloudApi == null)
                    return null;

                var url = await _cloudApi.ProjectApi.GetModel3dUrlByProjectIdAsync(projectId);

                return url;
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Makes four sequential API calls for one file: content, revision, blob existence and
        /// lease details. Only the first result is checked for null. An API exception in any later
        /// call is handled like one in the first, and whatever was already fetched is discarded.
        /// </summary>
        public async Task<TemporaryFileConfig<ModelFileMetaData>> GetModelFileAsync(long projectId, string fileName, bool download)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var request = new ModelFileRequestDto
                {
                    ProjectId = projectId, 
                    DownloadContent = download,
                    FileName = fileName
                };
                var modelFile = await _cloudApi.ModelFileApi.GetModelFileAsync(request);
                if(modelFile == null)
                    return null;

                var requestRevision = new GetModelFileRevisionRequestDto
                {
                    ProjectId = projectId, 
                    FileName = fileName
                };
                // The revision arrives as a string and is parsed when the metadata is built below.
                var revision = await _cloudApi.ModelFileApi.GetRevisionAsync(requestRevision); 

                var requestExists = new ModelFileExistsRequestDto
                {
                    ProjectId = projectId, 
                    FileName = fileName
                };
                var exists = await _cloudApi.ModelFileApi.BlobExistsAsync(requestExists);

                //Lease owner display name
                var requestLeaseDetails = new ModelFilesLeaseDetailsRequestDto
                {
                    FileName = fileName,
                    ProjectId = projectId
                };
                var leaseDetails = await _cloudApi.ModelFileApi.GetLeaseDetailsAsync(requestLeaseDetails);

                // A revision that does not parse as a long becomes 0. For example, "12" gives 12,
                // while null or "v3" gives 0.
                var modelFileMetaData = new ModelFileMetaData(
                    modelFile.ExternalPath, 
                    long.TryParse(revision, out long ver) ? ver : 0, 
                    exists, 
                    leaseDetails.LeaseOwnerDisplayName);

                // The caller's fileName, not a name from the DTO, becomes the wrapper's filename.
                // The DTO's extension is passed as a separate argument.
                return new TemporaryFileConfig<ModelFileMetaData>(fileName, modelFile.Contents, modelFileMetaData, modelFile.Extension);
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the other list methods, a null result from the API gives an empty list here. A
        /// null return therefore means only a missing client or a caught API error.
        /// </summary>
        public async Task<IList<string>> GetModelFileNamesAsync(long projectId)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var modelFiles = await _cloudApi.ModelFileApi.GetModelFilesByProjectIdAsync(projectId);
                if (modelFiles == null)
                    return new List<string>();

                return modelFiles.Select(mf => mf.Filename).ToList();
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// The sales item reference takes priority: the client is first looked up through the sales
        /// item's ClientId, and clientName is used only if that yields nothing. The result is
        /// InvalidClient when neither lookup finds a client, and Updated otherwise.
        /// </summary>
        public async Task<GeneralProjectInformation> GetGeneralProjectInformationAsync(string clientName, string salesItemReference)
        {
            var salesItem = await SalesItemHelper.TryGetSalesItemAsync(_cloudApi, salesItemReference, Logger);
            var client = salesItem != null
                ? await ClientHelper.GetClientByIdAsync(_cloudApi, salesItem.ClientId, Logger)
                : null;
            // Falls back to the name when no sales item was found or when its ClientId resolved to
            // no client.
            if (client == null)
                client = await ClientHelper.GetClientByNameAsync(_cloudApi, clientName, Logger);
            if (client == null)
                return new GeneralProjectInformation(BelvoDexImportResult.InvalidClient);

            // When a sales item exists, the address comes from its project. When the client was
            // found by name only, a new AddressDto with all seven fields empty is used, so that
            // path never leaves Address null.
            var address = salesItem != null
                ? await _cloudApi.ProjectApi.GetProjectAddressByProjectIdAsync(salesItem.ProjectId)
                : new AddressDto
                  {
                      StreetAddress1 = "",
                      StreetAddress2 = "",
                      Locality = "",
                      AdministrativeArea = "",
                      PostalCode = "",
                      PostalCountry = "",
                      StreetAddress3 = ""
                  };

            // Reported as Updated even when the address is the empty one built above.
            return new GeneralProjectInformation(client, address ,BelvoDexImportResult.Updated);
        }
        /// <summary>
        /// Lists the sales items under a project, copied into a list. A null sequence from the API
        /// would make ToList throw.
        /// </summary>
        public async Task<IList<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId)
        {
            try
            {
                if (_cloudApi == null)
                    return null;

                var salesItems = await _cloudApi.ProjectApi.GetSalesItemsByProjectIdAsync(projectId);
                return salesItems.ToList();
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Fetches every attribute in a single call and copies the result into a list.
        /// </summary>
        public async Task<IList<AttributeDto>> ListAttributesAsync()
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var list = await _cloudApi.AttributeApi.ListAsync();
                return list.ToList();
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends both the attribute id and the sales item reference as strings, and returns the
        /// API's DTO unchanged, null included.
        /// </summary>
        public async Task<AttributeDto> GetAttributeValueAsync(string attributeId, string salesItemReference)
        {
            try
            {
                if(_cloudApi == null)
                    return null;

                var request = new AttributeValueRequestDto {AttributeId = attributeId, SalesItemReference = salesItemReference};
                var value = await _cloudApi.AttributeApi.GetValueAsync(request);

                return value;
            }
            catch (BelvoDexApiException ex)
            {
                Logger.LogApiExceptionResult(ex);
                return null;
            }
        }
    }
}
