/*
 * Applies a production project import response. Each listed group gets the production reference it
 * was assigned, together with the project's reference and id, and is then marked Exported.
 * ProcessPayload creates the production API once and passes it to both private helpers.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;

namespace LormeNix.Management.ProductionIntegration.BusHandlers
{
    public sealed class ProductionProjectImportResponseHandler : BaseBusPayloadHandler<ProductionProjectImportResponse>
    {
        #region Overrides of BasePayloadHandler

        protected override bool ProcessPayload(IIntegrationMessage message, ProductionProjectImportResponse payloadData)
        {
            IManagementProductionAPI managementProductionAPI = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // The non-short-circuit & runs both updates even when the reference update fails, and
            // the result is true only if both succeed.
            return SetProductionReferences(managementProductionAPI, payloadData) & SetProductionStatus(managementProductionAPI, payloadData);
        }

        #endregion
        #region Private Methods

        private bool SetProductionReferences(IManagementProductionAPI managementProductionAPI, ProductionProjectImportResponse payloadData)
        {
            // Keys are group ids, so a response that lists the same group twice makes ToDictionary
            // throw before any update runs.
            var productionReferences = payloadData.ImportResponseDatas.ToDictionary(rd => rd.GroupId, rd => rd.ProductionReference);
            return managementProductionAPI.SetProductionReferences(productionReferences, payloadData.ProductionProjectReference, payloadData.ProductionProjectId);
        }

        private bool SetProductionStatus(IManagementProductionAPI managementProductionAPI, ProductionProjectImportResponse payloadData)
        {
            IEnumerable<long> groupIds = payloadData.ImportResponseDatas.Select(rd => rd.GroupId);
            return managementProductionAPI.SetProductionStatus(groupIds, ProductionStatus.Exported);
        }

        #endregion
    }
}
