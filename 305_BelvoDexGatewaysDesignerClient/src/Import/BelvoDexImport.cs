/*
 * Public import API: each method forwards its arguments to the matching InternalBelvoDexImport
 * method and returns its result unchanged. It covers project information, attachments, fabricator
 * and template config files, clients, sales items, model files and attributes. Config file methods
 * choose the file kind through a DTO type argument, so the four fabricator and template variants
 * share one generic internal method for fetching and one for listing. Only
 * GetGeneralProjectInformationAsync catches exceptions; in every other method a failure during
 * sign-in or import reaches the caller.
 */
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.Import
{
    /// <summary>
    /// Public import entry point. Each call signs in afresh, does one request through an
    /// InternalBelvoDexImport and disposes the connection, so no session is shared between calls.
    /// </summary>
    public sealed class BelvoDexImport : BelvoDexConnector, IBelvoDexImport, ICloudClientImport
    {
        /// <summary>
        /// Connection settings passed to LoginToCloud on every call; marked NotNull and not checked
        /// here.
        /// </summary>
        private readonly IBelvoDexConnectionConfig _connectionConfig;
        public BelvoDexImport([NotNull] IBelvoDexConnectionConfig connectionConfig, ILogger logger) : base(logger)
        {
            _connectionConfig = connectionConfig;
        }
        #region IBelvoDexImport

        public async Task<GeneralProjectInformation> GetGeneralProjectInformationAsync([NotNull]
            string clientName, [NotNull] string salesItemReference)
        {
            // The try also covers LoginToCloud, so a failed sign-in is logged and reported as a
            // GeneralProjectInformation with result Error instead of being thrown.
            try
            {
                using (var cloudApi = await LoginToCloud(_connectionConfig))
                {
                    var importer = new InternalBelvoDexImport(cloudApi, Logger);
                    // The importer is created per call around the fresh connection and is not kept
                    // after the method returns.
                    return await importer.GetGeneralProjectInformationAsync(clientName, salesItemReference);
                }
            }
            catch (System.Exception e)
            {
                Logger.Log(e);
                // The Error result does not show which step failed; only the log holds the
                // exception.
                return new GeneralProjectInformation(BelvoDexImportResult.Error);
            }
        }

        public async Task<TemporaryFileConfig<SalesItemMetaData>> GetAttachmentAsync(long id,
            bool downloadContent)
        {
             // Awaiting inside the using block keeps the connection open until the internal call
             // has finished; returning the task without await would dispose the connection first.
             using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAttachmentAsync(id, downloadContent);
            }
        }

        /// <summary>
        /// ClientFabricatorDto as the type argument selects which kind of config file is fetched by
        /// id.
        /// </summary>
        public async Task<TemporaryFileConfig<ConfigFileMetaData>> GetClientFabricatorAsync(long id, bool downloadContent)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetConfigFileAsync<ClientFabricatorDto>(id, downloadContent);
            }
        }

        public async Task<TemporaryFileConfig<ConfigFileMetaData>> GetClientTemplateAsync(long id, bool downloadContent)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetConfigFileAsync<ClientTemplateDto>(id, downloadContent);
            }
        }

        /// <summary>
        /// Company variants differ from client ones only in the DTO type argument passed to the
        /// same generic method.
        /// </summary>
        public async Task<TemporaryFileConfig<ConfigFileMetaData>> GetCompanyFabricatorAsync(long id, bool downloadContent)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetConfigFileAsync<CompanyFabricatorDto>(id, downloadContent);
            }
        }

        /// <summary>
        /// CompanyTemplateDto selects company template files for the same generic fetch.
        /// </summary>
        public async Task<TemporaryFileConfig<ConfigFileMetaData>> GetCompanyTemplateAsync(long id, bool downloadContent)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetConfigFileAsync<CompanyTemplateDto>(id, downloadContent);
            }
        }

        /// <summary>
        /// Lists company fabricator files as CloudFileListItem entries through the generic listing
        /// method, chosen by CompanyFabricatorDto.
        /// </summary>
        public async Task<IList<CloudFileListItem>> GetAvailableCompanyFabricatorNamesAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAvailableConfigFilesListItemsAsync<CompanyFabricatorDto>();
            }
        }

        public async Task<IList<CloudFileListItem>> GetAvailableCompanyTemplateNamesAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAvailableConfigFilesListItemsAsync<CompanyTemplateDto>();
            }
        }

        /// <summary>
        /// Client fabricator names come from the same generic listing, chosen by
        /// ClientFabricatorDto.
        /// </summary>
        public async Task<IList<CloudFileListItem>> GetAvailableClientFabricatorNamesAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAvailableConfigFilesListItemsAsync<ClientFabricatorDto>();
            }
        }

        public async Task<IList<CloudFileListItem>> GetAvailableClientTemplateNamesAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAvailableConfigFilesListItemsAsync<ClientTemplateDto>();
            }
        }

        /// <summary>
        /// Returns the client list from the internal importer with no filtering here.
        /// </summary>
        public async Task<IList<ClientDto>> GetAvailableClientsAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetAvailableClientsAsync();
            }
        }

        /// <summary>
        /// What the result is when no client matches depends on InternalBelvoDexImport, which this
        /// class does not handle.
        /// </summary>
        public async Task<ClientDto> GetClientBySalesItemReferenceAsync([NotNull]
            string salesitemreference)
        {
            
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetClientBySalesItemReferenceAsync(salesitemreference);
            }
        }

        /// <summary>
        /// Each lookup signs in separately, so several lookups in a row cost one sign-in each.
        /// </summary>
        public async Task<ClientDto> GetClientByNameAsync(string clientName)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var importer = new InternalBelvoDexImport(cloudApi, Logger);
                return await importer.GetClientByNameAsync(clientName);
            }
        }

        public async Task<SalesItemDto> GetSalesItemByReferenceAsync([NotNull]
            string reference)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetSalesItemByReferenceAsync(reference);
            }
        }

        /// <summary>
        /// The id and reference lookups are separate sign-ins and server calls that both return a
        /// SalesItemDto.
        /// </summary>
        public async Task<SalesItemDto> GetSalesItemByIdAsync(long salesItemId)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetSalesItemByIdAsync(salesItemId);
            }
        }

        /// <summary>
        /// Calls Get3DModelUrlAsync, whose name differs from this method's, and returns the URL
        /// string it gives.
        /// </summary>
        public async Task<string> GetModel3dUrlAsync(long id)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.Get3DModelUrlAsync(id);
            }
        }

        /// <summary>
        /// download is forwarded as is, and the metadata comes back in a TemporaryFileConfig of
        /// ModelFileMetaData.
        /// </summary>
        public async Task<TemporaryFileConfig<ModelFileMetaData>> GetModelFileAsync(long projectId,
            string fileName, bool download)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetModelFileAsync(projectId, fileName, download);
            }
        }

        /// <summary>
        /// Returns the model file names for one project as the internal importer gives them.
        /// </summary>
        public async Task<IList<string>> GetModelFileNamesAsync(long projectId)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetModelFileNamesAsync(projectId);
            }
        }

        /// <summary>
        /// Returns the sales items the internal importer finds for the project id.
        /// </summary>
        public async Task<IList<SalesItemDto>> GetSalesItemsByProjectIdAsync(long projectId)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetSalesItemsByProjectIdAsync(projectId);
            }
        }

        /// <summary>
        /// Lists attributes without any sales item context; GetAttributeValueAsync then reads one
        /// attribute's value for a given sales item reference.
        /// </summary>
        public async Task<IList<AttributeDto>> ListAttributesAsync()
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.ListAttributesAsync();
            }
        }

        /// <summary>
        /// Both arguments are forwarded as given, and neither is checked here.
        /// </summary>
        public async Task<AttributeDto> GetAttributeValueAsync(string attributeId, string salesItemReference)
        {
            using (var cloudApi = await LoginToCloud(_connectionConfig))
            {
                var internalImport = new InternalBelvoDexImport(cloudApi, Logger);
                return await internalImport.GetAttributeValueAsync(attributeId, salesItemReference);
            }
        }

        #endregion IBelvoDexImport
    }
}
