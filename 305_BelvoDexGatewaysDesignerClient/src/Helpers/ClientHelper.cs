/*
 * Looks up a client by name or by id. When the server answers 404 it logs the error and returns
 * null; every other API error is rethrown. Each lookup has an overload taking the whole cloud
 * client, which only forwards its ClientApi to the overload taking the API interface.
 */
using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Helpers
{
    internal static class ClientHelper
    {
        internal static async Task<ClientDto> GetClientByNameAsync(IClientApiInterface clientApi,
            string clientName, ILogger logger)
        {
            try
            {
                return await clientApi.GetByNameAsync(clientName);
            }
            catch (BelvoDexApiException e)
            {
                // Only 404 means not found; any other status, such as 401 or 500, reaches the
                // caller as an exception.
                if (e.StatusCode == 404)
                {
                    logger.LogApiExceptionResult(e);
                    return null;
                }
                throw;
            }
        }
        internal static async Task<ClientDto> GetClientByNameAsync([NotNull] IBelvoDexClient cloudApi,
            string clientName, ILogger logger)
        {
            return await GetClientByNameAsync(cloudApi.ClientApi, clientName, logger);
        }
        internal static async Task<ClientDto> GetClientByIdAsync([NotNull] IBelvoDexClient cloudApi,
            long id, ILogger logger)
        {
            return await GetClientByIdAsync(cloudApi.ClientApi, id, logger);
        }
        internal static async Task<ClientDto> GetClientByIdAsync(IClientApiInterface cloudApi,
            long id, ILogger logger)
        {
            try
            {
                return await cloudApi.GetByIdAsync(id);
            }
            catch (BelvoDexApiException e)
            {
                // Same rule as the name lookup: 404 gives null after logging, and other API errors
                // are rethrown.
                if (e.StatusCode == 404)
                {
                    logger.LogApiExceptionResult(e);
                    return null;
                }
                throw;
            }
        }
    }
}
