/*
 * Fetches a search's query data by id through the management metadata API; without a license
 * QueryData stays null, while an API exception yields an empty QueryData plus the exception
 * message.
 */
using System;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.Metadata;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveQueryDataHandler : BaseMobileHandler<QueryDataQuery, QueryDataResult>
    {
        protected override QueryDataResult ProcessMessage(QueryDataQuery message)
        {
            var response = new QueryDataResult();
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
            if (managementAPI != null)
            {
                try
                {
                    response.QueryData = managementAPI.GetQueryData(message.SearchId);
                }
                catch (Exception ex)
                {
                    // Clients get an object rather than null when the call fails.
                    response.QueryData = new QueryData();

                    response.Errors = new[] {ex.Message};
                }
            }

            return response;
        }

    }
}
