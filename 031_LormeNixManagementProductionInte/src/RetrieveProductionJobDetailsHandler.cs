/*
 * Answers a production job details query by passing its group type, group ids and inclusion flags
 * to the production API, then returns the group details as an array.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System.Linq;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class RetrieveProductionJobDetailsHandler : BaseMessageHandler<ProductionJobDetailsQuery, GroupDataResult> {
        protected override GroupDataResult ProcessMessage(ProductionJobDetailsQuery query) {
            GroupDataResult result = new GroupDataResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // An Unknown group type falls back to Invoice before the call, overwriting the value
            // on the incoming query.
            if (query.GroupType == GroupType.Unknown) {
                query.GroupType = GroupType.Invoice;
            }

            // The export type is fixed at Full and the last argument at false, whatever the query
            // holds.
            result.GroupData = api.GetProductionJobDetails(query.GroupType,
                                                            query.GroupIds,
                                                            query.IncludeAllItems,
                                                            query.IncludePieces,
                                                            query.IncludeCalendars,
                                                            ExportDataType.Full,
                                                            false).ToArray();

            return result;
        }
    }
}
