/*
 * Publishes an object of any type asynchronously to a named recipient.
 */
using System.Threading.Tasks;

namespace LormeNix.IntegrationMessaging.Messages
{
    public interface IPublish
    {
        Task PublishAsync<T>(T alert, string recipientName);
    }
}
