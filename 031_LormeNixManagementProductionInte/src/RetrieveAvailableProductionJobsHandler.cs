/*
 * Answers an available jobs query with up to two independent lookups: one by job reference, which
 * fills JobData, and one by search id, which fills JobDataTable.
 */
namespace LormeNix.Management.ProductionIntegration {
    using System.Linq;

    using LormeNix.Management.ProductionIntegration.DTO;
    using LormeNix.ManagementApp.Interfaces;
    using LormeNix.ManagementApp.Interfaces.Production;
    using LormeNix.MessengerService.Client;

    public class RetrieveAvailableProductionJobsHandler : BaseMessageHandler<AvailableProductionJobsQuery,
                                                                             JobDataResult> {
        protected override JobDataResult ProcessMessage(AvailableProductionJobsQuery query) {
            JobDataResult result = new JobDataResult();

            var api = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // A blank or whitespace reference skips this lookup and leaves JobData null. If
            // SearchId is also null, the reply carries no data.
            if (!string.IsNullOrWhiteSpace(query.JobReference)) {
                // Unknown falls back to Invoice, and this assignment changes the incoming query
                // object itself.
                if (query.GroupType == GroupType.Unknown) {
                    query.GroupType = GroupType.Invoice;
                }

                result.JobData = api.GetAvailableProductionJobs(query.JobReference, query.GroupType,
                                                                 query.IncludeAllGroups).ToArray();
            }

            if (query.SearchId.HasValue) {
                result.JobDataTable = api.GetAvailableProductionJobs(query.SearchId.Value);
            }

            return result;
        }
    }
}
