// Host program of the inter-process hub (LormeNix.Infrastructure.NotifyChangeServiceHost.exe), which
// ServiceConnector starts from the HostServer app setting. It serves ChangeNotificationService at
// its config's base address, holds the server-running mutex that clients test, and ends when the
// last client has left.
using System.ServiceModel;
using System.Threading;
using LormeNix.Infrastructure.NotifyChangeService;

namespace LormeNix.Infrastructure.NotifyChangeServiceHost
{
    internal static class Program
    {
        private static void Main()
        {
            using (ManualResetEvent latestClientExited = new ManualResetEvent(false))
            using (Mutex serverRunning = new Mutex(false, ChangeNotificationService.ServerRunningMutexName))
            {
                ChangeNotificationService.LatestClientExited += () => latestClientExited.Set();
                // Opening fails while another host listens at the endpoint; once open, the mutex
                // tells clients that the hub answers.
                ServiceHost host = new ServiceHost(typeof(ChangeNotificationService));
                host.AddServiceEndpoint(typeof(IInterProcessHubService), new NetTcpBinding(SecurityMode.None), string.Empty);
                host.Open();
                serverRunning.WaitOne();
                latestClientExited.WaitOne();
                host.Close();
                serverRunning.ReleaseMutex();
            }
        }
    }
}
