/*
 * Fetches a sales item by its reference and returns null in two cases: a null or empty reference,
 * which skips the server call, and a 404 answer, which is not logged. Other API errors are
 * rethrown, and a null result alone does not say which case happened.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;
using System.Threading.Tasks;

namespace BelvoDex.Gateways.Designer.Client.Helpers
{
    internal static class SalesItemHelper
    {
        internal static async Task<SalesItemDto> TryGetSalesItemAsync(IBelvoDexClient cloudApi,
            string salesItemReference, ILogger logger)
        {
            try
            {
                if (string.IsNullOrEmpty(salesItemReference))
                {
                    return null;
                }
                var salesItem = await cloudApi.ProjectApi.GetSalesItemByReferenceAsync(salesItemReference);
                return salesItem;
            }
            catch (BelvoDexApiException e)
            {
                if (e.StatusCode == 404)
                {
                    return null;
                }
                throw;
            }
        }
    }
}
