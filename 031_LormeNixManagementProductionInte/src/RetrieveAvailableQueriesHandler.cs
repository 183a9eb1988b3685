/*
 * Answers an AvailableQueries request by asking the metadata API for the queries of the requested
 * search type and returning them.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System.Linq;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Metadata;
    using LormeNix.MessengerService.Client;

    public sealed class RetrieveAvailableQueriesHandler :
        BaseMessageHandler<AvailableQueries, AvailableQueriesResult> {
        protected override AvailableQueriesResult ProcessMessage(AvailableQueries message) {
            AvailableQueriesResult result = new AvailableQueriesResult();

            var api = ManagementAPIFactory.Create<IManagementMetadataAPI>();

            // ToArray turns the API's sequence into the array type the reply declares.
            result.Queries = api.GetAllQueries(message.QueryType).ToArray();

            return result;
        }
    }
}
