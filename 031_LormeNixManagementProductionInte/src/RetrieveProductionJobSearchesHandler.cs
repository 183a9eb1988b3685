/*
 * Answers a production job searches query, which has no parameters, by fetching the searches from
 * the production API and returning them copied into an array.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System.Linq;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class RetrieveProductionJobSearchesHandler :
        BaseMessageHandler<ProductionJobSearchesQuery, ProductionJobSearchesResult> {
        protected override ProductionJobSearchesResult ProcessMessage(ProductionJobSearchesQuery query) {
            ProductionJobSearchesResult result = new ProductionJobSearchesResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // The query object is not read, so every request runs the same lookup.
            result.Searches = api.GetProductionJobSearches().ToArray();

            return result;
        }
    }
}
