using System.Threading.Tasks;

namespace LormeNix.IntegrationMessaging.Endpoints
{
    /// <summary>
    /// Sends a message straight to the queue named by the recipient.
    /// </summary>
    public interface ISend
    {
        Task SendAsync<T>(T message, string recipientName) where T : class;
    }
}
