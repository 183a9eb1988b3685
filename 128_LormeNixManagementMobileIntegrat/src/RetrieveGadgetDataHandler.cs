/*
 * Runs one gadget search for a user with the given filters and returns its table; API errors
 * become response errors, and without a license GadgetsTable stays null.
 */
using System;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.Metadata;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveGadgetDataHandler : BaseMobileHandler<GadgetDataQuery, GadgetDataResult>
    {
        protected override GadgetDataResult ProcessMessage(GadgetDataQuery message)
        {
            var response = new GadgetDataResult();
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
            if (managementAPI != null)
            {
                try
                {
                    // A null Search throws inside this try, so it is reported as an error rather
                    // than escaping.
                    var searchResult = managementAPI.GetGadgetQueryResult(message.UserId, message.Search.Id,
                        null, message.QueryFilters);
                    // A null search result leaves GadgetsTable null with no error.
                    response.GadgetsTable = searchResult?.Table;
                }
                catch (Exception ex)
                {
                    response.Errors = new[] { ex.Message };
                }
            }

            return response;
        }
    }
}
