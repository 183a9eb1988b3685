using System;
using System.Net.Http;
using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Helpers;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

[assembly: BelvoDex.Gateways.Designer.Client.ClientApiVersion("1")]

namespace BelvoDex.Gateways.Designer.Client
{
    /// <summary>
    /// One HTTP connection to the cloud API. A sign-in first checks that the server's API version
    /// is not below this client's, then sends the bearer token with every later call. A failed
    /// sign-in is a result (CloudClientUtils.GenerateResult), not an exception.
    /// </summary>
    internal abstract class CloudClient : ICloudClient
    {
        protected readonly HttpClient HttpClient;

        protected CloudClient(string baseUrl)
        {
            HttpClient = CloudClientUtils.InitClient(baseUrl);
            CloudClientUtils.SetupClient(HttpClient);
        }

        public async Task<BelvoDexResult> LoginAsync(string userName, string password)
        {
            try
            {
                var authentication = new AuthenticationApiInterface(HttpClient);
                var compatible = await CloudClientUtils.IsClientCompatibleAsync(authentication);
                if (!compatible.IsClientApiCompatible)
                    return compatible;
                var token = await authentication.SignInJwtAsync(new AuthorizationDto { Email = userName, Password = password });
                CloudClientUtils.AddAuthorizationHeader(HttpClient, token.AccessToken);
                return compatible;
            }
            catch (Exception exception)
            {
                return CloudClientUtils.GenerateResult(exception);
            }
        }

        /// <summary>
        /// The token is taken as valid; only the API version is asked.
        /// </summary>
        public async Task<BelvoDexResult> LoginAsync(string authToken)
        {
            try
            {
                var compatible = await CloudClientUtils.IsClientCompatibleAsync(new AuthenticationApiInterface(HttpClient));
                if (compatible.IsClientApiCompatible)
                    CloudClientUtils.AddAuthorizationHeader(HttpClient, authToken);
                return compatible;
            }
            catch (Exception exception)
            {
                return CloudClientUtils.GenerateResult(exception);
            }
        }

        public void Dispose()
        {
            HttpClient.Dispose();
        }
    }

    internal sealed class BelvoDexClient : CloudClient, IBelvoDexClient
    {
        public BelvoDexClient(string baseUrl)
            : base(baseUrl)
        {
            ProjectApi = new ProjectApiInterface(HttpClient);
            FabricatorApi = new FabricatorApiInterface(HttpClient);
            TemplateApi = new TemplateApiInterface(HttpClient);
            ClientApi = new ClientApiInterface(HttpClient);
            SeedApi = new SeedApiInterface(HttpClient);
            TrackingPointApi = new TrackingPointApiInterface(HttpClient);
            MigrationApi = new MigrationApiInterface(HttpClient);
            ModelFileApi = new ModelFileApiInterface(HttpClient);
            AttributeApi = new AttributeApiInterface(HttpClient);
            LormeNixEmberInstallerApi = new LormeNixEmberInstallerApiInterface(HttpClient);
        }

        public IProjectApiInterface ProjectApi { get; }
        public IFabricatorApiInterface FabricatorApi { get; }
        public ITemplateApiInterface TemplateApi { get; }
        public IClientApiInterface ClientApi { get; }
        public ISeedApiInterface SeedApi { get; }
        public ITrackingPointApiInterface TrackingPointApi { get; }
        public IMigrationApiInterface MigrationApi { get; }
        public IModelFileApiInterface ModelFileApi { get; }
        public IAttributeApiInterface AttributeApi { get; }
        public ILormeNixEmberInstallerApiInterface LormeNixEmberInstallerApi { get; }

        /// <summary>Ends the session on the server; a refusal throws BelvoDexApiException.</summary>
        public Task<bool> Logout()
        {
            return new AuthenticationApiInterface(HttpClient).SignOutAsync();
        }
    }

    internal sealed class Model3dShareClient : CloudClient, IModel3dShareClient
    {
        public Model3dShareClient(string baseUrl)
            : base(baseUrl)
        {
            Model3dShareApi = new Model3dShareApiInterface(HttpClient);
            ClientApi = new ClientApiInterface(HttpClient);
        }

        public IModel3dShareApiInterface Model3dShareApi { get; }
        public IClientApiInterface ClientApi { get; }
    }
}
