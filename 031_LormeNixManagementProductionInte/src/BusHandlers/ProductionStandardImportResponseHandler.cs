/*
 * Applies a standard import response. Each listed group receives its production reference, with no
 * project reference or id, and is marked Exported, using one production API instance for both
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MessengerService.Client.BusIntegration;

namespace LormeNix.Management.ProductionIntegration.BusHandlers
{
    public sealed class ProductionStandardImportResponseHandler : BaseBusPayloadHandler<ProductionStandardImportResponse>
    {
        #region Overrides of BasePayloadHandler

        protected override bool ProcessPayload(IIntegrationMessage message, ProductionStandardImportResponse payloadData)
        {
            IManagementProductionAPI managementProductionAPI = ManagementAPIFactory.Create<IManagementProductionAPI>();

            // Using & rather than && makes the status update run even if setting references
            // returns false, and both must succeed for the result to be true.
            return SetProductionReferences(managementProductionAPI, payloadData) & SetProductionStatus(managementProductionAPI, payloadData);
        }

        #endregion
        #region Private Methods

        private bool SetProductionReferences(IManagementProductionAPI managementProductionAPI, ProductionStandardImportResponse payloadData)
        {
            Dictionary<long, string> productionReferences = payloadData.ImportResponseDatas.ToDictionary(rd => rd.GroupId, rd => rd.ProductionReference);
            // Unlike the project import, null is passed for both the project reference and the
            // project id.
            return managementProductionAPI.SetProductionReferences(productionReferences, null, null);
        }

        private bool SetProductionStatus(IManagementProductionAPI managementProductionAPI, ProductionStandardImportResponse payloadData)
        {
            // The status update takes the same group ids, in response order, that keyed the
            // reference dictionary.
            IEnumerable<long> groupIds = payloadData.ImportResponseDatas.Select(rd => rd.GroupId);
            return managementProductionAPI.SetProductionStatus(groupIds, ProductionStatus.Exported);
        }

        #endregion
    }
}
