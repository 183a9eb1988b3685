/*
 * Lists the gadget searches a user may use through the management metadata API, asking for layout
 * filters with gadget type None and false where RetrieveSearchesHandler passes the Shared flag;
 * without a license Searches stays null, and exceptions are not caught here.
 */
using System.Linq;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.ManagementApp.Interfaces.Metadata;
using FilterConfiguration = LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.MobileIntegration
{
    public sealed class RetrieveAvailableUserGadgetsHandler : BaseMobileHandler<AvailableUserGadgetsQuery,
        AvailableUserGadgetsResult>
    {
        protected override AvailableUserGadgetsResult ProcessMessage(AvailableUserGadgetsQuery message)
        {
            var response = new AvailableUserGadgetsResult();
            IManagementMetadataAPI managementAPI = CreateManagementAPI<IManagementMetadataAPI>(response);
            if (managementAPI != null)
            {
                response.Searches = managementAPI.GetAvailableGadgetQueriesByUserId(message.UserId, FilterConfiguration.FilterType.Layout,
                        FilterConfiguration.GadgetType.None, false).ToArray();
            }

            return response;
        }
    }
}
