/*
 * Validates bus settings and builds the endpoint configuration from them.
 */
using LormeNix.IntegrationMessaging.Endpoints;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public interface IEndpointConfigurator
    {
        bool IsConfigured();
        IEndpointConfig GetEndpointConfiguration();
    }
}
