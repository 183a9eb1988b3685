using System;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.Client.BusIntegration;

namespace TestHandlers
{
    // Takes the cutting schemes that reach the bus endpoint and tells the tests of each.
    public sealed class CuttingSchemesHandler : BaseBusPayloadHandler<CuttingSchemesImport>
    {
        public static event Action<IIntegrationMessage, CuttingSchemesImport> Processed;

        protected override bool ProcessPayload(IIntegrationMessage message, CuttingSchemesImport payloadData)
        {
            Processed?.Invoke(message, payloadData);
            return true;
        }
    }
}
