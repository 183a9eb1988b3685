/*
 * Create request for a sales item: Reference is always AUTO and UseAutoReference defaults to true.
 * ClientId reads Client.Id, so a null Client makes it throw.
 */
using BelvoDex.Gateways.Designer.Client.Interfaces;

namespace LormeNix.Integration.Nimbus.PamirModels
{
    internal class SalesItemInformation : ISalesItemCreateInformation
    {
        internal SalesItemInformation(long clientId, string clientName)
        {
            Client = new ClientInformation(clientId, clientName);
        }

        public string Reference { get; } = "AUTO";

        public bool UseAutoReference { get; set; } = true;

        public IClientInformation Client { get; set; }

        public long ClientId => Client.Id;
    }
}
