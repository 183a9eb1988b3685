using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LormeNix.Infrastructure.ChangedNotificationComponent;
using LormeNix.Infrastructure.NotifyChangeService;
using Xunit;

namespace Suite.Tests
{
    // Each client is a program of its own: an application domain with the client config, so it has
    // its own ChangeNotifier. Its code is in an assembly of its own (ChangeNotificationClient): Mono's
    // WCF looks for the endpoint's contract through the types of every assembly loaded in the domain,
    // and this test assembly would load assemblies whose WPF types Mono cannot load. The hub is the host program, run in its own domain with its own config;
    // where a test runs it, the clients name no HostServer to start.
    public class ChangeNotificationTests
    {
        private const string HostExe = "LormeNix.Infrastructure.NotifyChangeServiceHost.exe";
        private const int HubPort = 8742;

        private static string BinDir => AppDomain.CurrentDomain.BaseDirectory;

        // Each hub a test starts listens on a port of its own: a port the last hub closed stays taken
        // for a while on Linux.
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string ClientConfig(string hostServer, int port) =>
            "<configuration><appSettings><add key=\"HostServer\" value=\"" + hostServer + "\" /></appSettings>" +
            "<system.serviceModel><client><endpoint address=\"net.tcp://127.0.0.1:" + port + "/InterProcessHubService\" " +
            "binding=\"netTcpBinding\" bindingConfiguration=\"InterProcessHub\" contract=\"IInterProcessHubService\" /></client>" +
            "<bindings><netTcpBinding><binding name=\"InterProcessHub\"><security mode=\"None\" /></binding></netTcpBinding></bindings>" +
            "</system.serviceModel></configuration>";

        private sealed class Program : IDisposable
        {
            private readonly string _config = Path.GetTempFileName();
            public readonly AppDomain Domain;
            public readonly Client Client;

            public Program(string name, string hostServer, int port)
            {
                File.WriteAllText(_config, ClientConfig(hostServer, port));
                Domain = AppDomain.CreateDomain(name, null, new AppDomainSetup { ApplicationBase = BinDir, ConfigurationFile = _config });
                Client = (Client)Domain.CreateInstanceAndUnwrap(typeof(Client).Assembly.FullName, typeof(Client).FullName);
            }

            public void Dispose()
            {
                AppDomain.Unload(Domain);
                File.Delete(_config);
            }
        }

        // Starts the host program and waits until it holds the mutex that tells clients it answers.
        private static Thread StartHub(int port, out AppDomain hubDomain)
        {
            string hostExe = Path.Combine(BinDir, HostExe);
            string config = Path.GetTempFileName();
            File.WriteAllText(config, File.ReadAllText(hostExe + ".config").Replace(":" + HubPort + "/", ":" + port + "/"));
            AppDomain domain = AppDomain.CreateDomain("hub", null, new AppDomainSetup { ApplicationBase = BinDir, ConfigurationFile = config });
            // A hub that cannot start fails the test that waits for it, not the whole test run.
            var hub = new Thread(() => { try { domain.ExecuteAssembly(hostExe); } catch (Exception) { } }) { IsBackground = true };
            hub.Start();
            using (var running = new Mutex(false, ChangeNotificationService.ServerRunningMutexName))
            {
                for (int i = 0; i < 100 && running.WaitOne(0); i++)
                {
                    running.ReleaseMutex();
                    Thread.Sleep(50);
                }
            }
            File.Delete(config);
            hubDomain = domain;
            return hub;
        }

        [Fact]
        public void ChangeNotifiedByOneProgramReachesTheOtherThroughTheHubWhichEndsWhenBothLeave()
        {
            int port = FreePort();
            Thread hub = StartHub(port, out AppDomain hubDomain);
            try
            {
                using (var viewer = new Program("viewer", string.Empty, port))
                using (var editor = new Program("editor", string.Empty, port))
                {
                    viewer.Client.Subscribe();
                    editor.Client.Subscribe();
                    Guid changed = Guid.NewGuid();

                    Assert.True(editor.Client.Notify(changed));

                    Assert.Equal(changed, viewer.Client.WaitForChange(5000));
                    // The hub does not send a change back to the program that notified it.
                    Assert.Equal(Guid.Empty, editor.Client.WaitForChange(200));

                    viewer.Client.Leave();
                    Assert.False(hub.Join(500));
                    editor.Client.Leave();
                    Assert.True(hub.Join(5000));
                }
            }
            finally
            {
                // A hub that ended has closed its listener; unloading its domain while Mono's listener
                // loop thread is still winding down crashes the run, so only a hub left running is unloaded.
                if (hub.IsAlive)
                {
                    AppDomain.Unload(hubDomain);
                }
            }
        }

        [Fact]
        public void ViewNoticeReachesOnlyTheProgramsOfItsProcessTheNotifierIncluded()
        {
            int port = FreePort();
            Thread hub = StartHub(port, out AppDomain hubDomain);
            try
            {
                using (var viewer = new Program("viewer", string.Empty, port))
                {
                    viewer.Client.Subscribe();
                    Guid viewed = Guid.NewGuid();

                    Assert.True(viewer.Client.NotifyView(Guid.NewGuid(), -1));
                    Assert.Equal(Guid.Empty, viewer.Client.WaitForView(500));
                    Assert.True(viewer.Client.NotifyView(viewed, System.Diagnostics.Process.GetCurrentProcess().Id));
                    Assert.Equal(viewed, viewer.Client.WaitForView(5000));

                    viewer.Client.Leave();
                    Assert.True(hub.Join(5000));
                }
            }
            finally
            {
                // A hub that ended has closed its listener; unloading its domain while Mono's listener
                // loop thread is still winding down crashes the run, so only a hub left running is unloaded.
                if (hub.IsAlive)
                {
                    AppDomain.Unload(hubDomain);
                }
            }
        }

        [Fact]
        public void ProgramWhoseStartedHubDoesNotAnswerGetsHostServiceNotRespondException()
        {
            // The port is taken, so the hub that the client starts cannot listen and exits (its
            // "Address already in use" on the run's output is this test's).
            var taken = new TcpListener(IPAddress.Loopback, HubPort);
            taken.Start();
            try
            {
                using (var program = new Program("lonely", Path.Combine(BinDir, HostExe), HubPort))
                {
                    Assert.Throws<HostServiceNotRespondException>(() => program.Client.Subscribe());
                }
            }
            finally
            {
                taken.Stop();
            }
        }
    }
}
