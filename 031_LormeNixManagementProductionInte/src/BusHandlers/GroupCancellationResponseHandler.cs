/*
 * Handles a group cancellation response from the bus. When cancellation completed, the groups get
 * the Groups status and are passed to SetProductionReferences with empty strings and a null id;
 * otherwise they are marked CancellationFailed.
 */
using System.Linq;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;

namespace LormeNix.Management.ProductionIntegration.BusHandlers
{
    public class GroupCancellationResponseHandler : BaseBusPayloadHandler<GroupCancellationResponse>
    {
        #region Overrides of BasePayloadHandler

        protected override bool ProcessPayload(IIntegrationMessage message, GroupCancellationResponse payloadData)
        {
            var productionAPI = ManagementAPIFactory.Create<IManagementProductionAPI>();
            if (payloadData.CancellationCompleted)
            {
                productionAPI.SetProductionStatus(payloadData.GroupIds.Distinct(), ProductionStatus.Groups);
                // Distinct keeps ToDictionary from throwing when the message repeats a group id.
                var referencesToRemove = payloadData.GroupIds.Distinct().ToDictionary(i => i, i => string.Empty);
                productionAPI.SetProductionReferences(referencesToRemove, string.Empty, null);
            }
            else
            {
                productionAPI.SetProductionStatus(payloadData.GroupIds.Distinct(), ProductionStatus.CancellationFailed);
            }

            // The message counts as handled whichever branch ran, because the results of the API
            // calls are not checked.
            return true;
        }

        #endregion
    }
}
