/*
 * Sends a message payload to a named recipient and returns a Response subtype that describes the
 * outcome.
 */
using System.Threading.Tasks;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.MessengerService.DataTransferObjects;

namespace LormeNix.MessengerService.Client.BusIntegration
{
    public interface IBusSendEndpoint
    {
        Task<T> SendMessage<T>(IMessagePayload message, string recipientName) where T : Response;
    }
}
