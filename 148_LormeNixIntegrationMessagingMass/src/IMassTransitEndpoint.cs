/*
 * Combines the integration endpoint, send and publish contracts, adding a start flag, a bus queue
 * name and a choice of temporary queue format.
 */
using LormeNix.IntegrationMessaging.Endpoints;

namespace LormeNix.IntegrationMessaging.MassTransit
{
    public interface IMassTransitEndpoint : IIntegrationEndpoint, ISend, IPublish
    {
        TemporaryQueueFormatType TemporaryQueueFormatType { get; set; }
        bool CanBeStarted { get; }
        string BusQueue { get; }
    }

    public enum TemporaryQueueFormatType
    {
        Auto,
        Standard
    }
}
