using System.Threading.Tasks;

namespace LormeNix.IntegrationMessaging.Endpoints
{
    /// <summary>
    /// An endpoint on the message bus that is started from an endpoint configuration and stopped
    /// again.
    /// </summary>
    public interface IIntegrationEndpoint
    {
        bool IsRunning { get; }
        Task StartAsync(IEndpointConfig config);
        Task StopAsync();
    }
}
