/*
 * Creates projects through two client APIs: the 3D share API, given a client id, name, site name
 * and address, and the project API, which receives a new sales item and an empty model file
 * together. Each call turns the outcome into a BelvoDexCreateResult. For the project API, the
 * names the server returns are compared with the requested ones to choose between Added and
 * AddedWithInvalidState. The logger is used only to record handled errors.
 */
namespace BelvoDex.Gateways.Designer.Client.Export
{
    using System;
    using System.Threading.Tasks;
    using Common;
    using Interfaces;
    using Interfaces.CloudClient;
    using Newtonsoft.Json;

    /// <summary>
    /// Builds the create-project requests and turns JSON and 400/404 API errors into
    /// BelvoDexCreateResult values; other API errors are rethrown.
    /// </summary>
    internal sealed class BelvoDexProjectCreator
    {
        private ILogger Logger { get; }

        public BelvoDexProjectCreator(ILogger logger)
        {
            Logger = logger;
        }

        internal async Task<BelvoDexCreateResult> CreateModel3dShareProject(
            IModel3dShareClient cloudApi,
            long clientId,
            string projectName,
            Guid modelFileLinkDeprecated,
            string siteName,
            IAddressInformation siteAddrees)
        {
            try
            {
                // CreateAddress reads every field of siteAddrees, so a null address throws a
                // NullReferenceException, which neither catch clause handles.
                var createProjectDto = new Create3dProjectRequestDto
                {
                    ClientId = clientId,
                    Name = projectName,
                    ModelFileLinkDeprecated = modelFileLinkDeprecated,
                    SiteName = siteName,
                    SiteAddress = CreateAddress(siteAddrees)
                };

                // The response is not read; success reports Added with the requested name and zero
                // ids.
                await cloudApi.Model3dShareApi.CreateNewProjectAsync(createProjectDto);

                return new BelvoDexCreateResult(BelvoDexExportResult.Added, projectName);
            }
            catch (JsonSerializationException jsonException)
            {
                // A JSON serialization failure is logged and reported as InvalidInformation with
                // an empty file name.
                Logger.Log(jsonException);
                return new BelvoDexCreateResult(BelvoDexExportResult.InvalidInformation, "");
            }
            catch (BelvoDexApiException apiException)
            {
                // Only 400 and 404 are mapped to CreateNewProjectError after logging the response
                // body; any other status code is rethrown to the caller.
                if (apiException.StatusCode == 400 || apiException.StatusCode == 404)
                {
                    Logger.LogApiExceptionResult(apiException);

                    return new BelvoDexCreateResult(BelvoDexExportResult.CreateNewProjectError, "");
                }

                throw;
            }
        }

        internal async Task<BelvoDexCreateResult> CreateNewProject(
            IBelvoDexClient cloudApi,
            ISalesItemCreateInformation information,
            IModelFileCreateInformation modelFileInfo)
        {
            // Unpacks the two information objects into the flat overload; both must be non-null.
            return await CreateNewProject(
                cloudApi,
                information.ClientId,
                information.Reference,
                information.UseAutoReference,
                modelFileInfo.ExternalFilePath,
                modelFileInfo.Name,
                modelFileInfo.Extension);
        }

        internal async Task<BelvoDexCreateResult> CreateNewProject(
            IBelvoDexClient cloudApi,
            long clientId,
            string salesItemReference,
            bool salesItemAutoReference,
            string externalFilePath,
            string modelFileName,
            string extension)
        {
            try
            {
                // The sales item's AutoReference flag is reused for the model file, so both are
                // named by the server or neither is.
                var newSalesItem = new SalesItemDto
                {
                    ClientId = clientId,
                    Reference = salesItemReference,
                    AutoReference = salesItemAutoReference,
                };
                // The model file is created with a zero-length Contents array.
                var modelFile = new ModelFileDto
                {
                    AutoReference = salesItemAutoReference,
                    ExternalPath = externalFilePath,
                    Filename = modelFileName,
                    Extension = extension,
                    Contents = new byte[0],
                };

                var projectDto = new ProjectDto
                {
                    SalesItem = newSalesItem,
                    ModelFile = modelFile
                };

                var result = await cloudApi.ProjectApi.CreateNewProjectAsync(projectDto);

                // A null response is treated as a failed creation with an empty name.
                if (result == null)
                {
                    return new BelvoDexCreateResult(BelvoDexExportResult.CreateNewProjectError, string.Empty);
                }
                else if (IsResultNameValid(modelFile.AutoReference, modelFile.Filename, result.ModelFileName) && 
                    IsResultNameValid(newSalesItem.AutoReference, newSalesItem.Reference, result.SalesItemReference))
                {
                    // Added needs both names valid: the model file name and the sales item
                    // reference, each checked by IsResultNameValid.
                    return new BelvoDexCreateResult(BelvoDexExportResult.Added, result.ModelFileName, result.ProjectId, result.SalesItemId);
                }
                else
                {
                    // The project exists but a name differs from the request; IsAdded is true for
                    // this status while IsSuccessResult is false.
                    return new BelvoDexCreateResult(BelvoDexExportResult.AddedWithInvalidState, result.ModelFileName, result.ProjectId, result.SalesItemId);
                }
            }
            catch (JsonSerializationException jsonException)
            {
                Logger.Log(jsonException);
                return new BelvoDexCreateResult(BelvoDexExportResult.InvalidInformation, "");
            }
            catch (BelvoDexApiException apiException)
            {
                // Same mapping as the 3D share path: 400 and 404 become CreateNewProjectError,
                // other codes are rethrown.
                if (apiException.StatusCode == 400 || apiException.StatusCode == 404)
                {
                    Logger.LogApiExceptionResult(apiException);

                    return new BelvoDexCreateResult(BelvoDexExportResult.CreateNewProjectError, "");
                }

                throw;
            }
        }

        /// <summary>
        /// With auto reference any non-empty server name is valid; otherwise it must equal the
        /// requested name exactly, so requesting "Roof A" and receiving "Roof A (1)" gives false.
        /// Without auto reference, a null requested name throws.
        /// </summary>
        private bool IsResultNameValid(bool autoReference, string suggestedFileName, string fileName)
        {
            if (autoReference)
            {
                return !string.IsNullOrEmpty(fileName);
            }

            return suggestedFileName.Equals(fileName);
        }

        /// <summary>
        /// Copies the address fields one to one into an AddressDto.
        /// </summary>
        private AddressDto CreateAddress(IAddressInformation addressInformation)
        {
            return new AddressDto
            {
                AdministrativeArea = addressInformation.AdministrativeArea,
                Locality = addressInformation.Locality,
                PostalCode = addressInformation.PostalCode,
                PostalCountry = addressInformation.PostalCountry,
                StreetAddress1 = addressInformation.StreetAddress1,
                StreetAddress2 = addressInformation.StreetAddress2,
                StreetAddress3 = addressInformation.StreetAddress3
            };
        }
    }
}
