/*
 * Runs one query through the metadata API, chosen by the request's QueryId, and places the data
 * results the API returns straight into the reply without transforming them.
 */
namespace LormeNix.Management.ProductionIntegration {
    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Metadata;
    using LormeNix.MessengerService.Client;

    public sealed class RetrieveQueryResultsHandler : BaseMessageHandler<ExecuteQuery, QueryResult> {
        protected override QueryResult ProcessMessage(ExecuteQuery message) {
            QueryResult result = new QueryResult();

            var api = ManagementAPIFactory.Create<IManagementMetadataAPI>();

            result.Results = api.GetQueryDataResult(message.QueryId);

            return result;
        }
    }
}
