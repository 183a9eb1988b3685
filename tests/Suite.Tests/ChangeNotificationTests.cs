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
    // its own ChangeNotifier. The hub is the host program, run in its own domain with its own config;
    // where a test runs it, the clients name no HostServer to start.
    public class ChangeNotificationTests
    {
        private const string HostExe = "LormeNix.Infrastructure.NotifyChangeServiceHost.exe";
        private const int HubPort = 8742;

        private static string BinDir => AppDomain.CurrentDomain.BaseDirectory;

        private static string ClientConfig(string hostServer) =>
            "<configuration><appSettings><add key=\"HostServer\" value=\"" + hostServer + "\" /></appSettings>" +
            "<system.serviceModel><client><endpoint address=\"net.tcp://127.0.0.1:" + HubPort + "/InterProcessHubService\" " +
            "binding=\"netTcpBinding\" bindingConfiguration=\"InterProcessHub\" contract=\"IInterProcessHubService\" /></client>" +
            "<bindings><netTcpBinding><binding name=\"InterProcessHub\"><security mode=\"None\" /></binding></netTcpBinding></bindings>" +
            "</system.serviceModel></configuration>";

        public class Client : MarshalByRefObject
        {
            private Guid _received, _viewed;
            private readonly ManualResetEvent _changed = new ManualResetEvent(false), _view = new ManualResetEvent(false);

            public void Subscribe()
            {
                ChangeNotifier.ObjectChanged += id => { _received = id; _changed.Set(); };
                ChangeNotifier.ObjectView += (id, processId) => { _viewed = id; _view.Set(); };
                ChangeNotifier.Instance.PermissionPrincipal = Thread.CurrentPrincipal;
            }

            public bool Notify(Guid id) => ChangeNotifier.NotifyObjectChangedDelegate(id);

            public bool NotifyView(Guid id, int processId) => ChangeNotifier.Instance.NotifyObjectView(id, processId);

            public Guid WaitForChange(int milliseconds) => _changed.WaitOne(milliseconds) ? _received : Guid.Empty;

            public Guid WaitForView(int milliseconds) => _view.WaitOne(milliseconds) ? _viewed : Guid.Empty;

            public void Leave()
            {
                object connector = typeof(ChangeNotifier).Assembly
                    .GetType("LormeNix.Infrastructure.ChangedNotificationComponent.ServiceConnector")
                    .GetProperty("Instance").GetValue(null);
                connector.GetType().GetMethod("UnregisterAsClient").Invoke(connector, null);
            }
        }

        private sealed class Program : IDisposable
        {
            private readonly string _config = Path.GetTempFileName();
            public readonly AppDomain Domain;
            public readonly Client Client;

            public Program(string name, string hostServer)
            {
                File.WriteAllText(_config, ClientConfig(hostServer));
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
        private static Thread StartHub(out AppDomain hubDomain)
        {
            string hostExe = Path.Combine(BinDir, HostExe);
            AppDomain domain = AppDomain.CreateDomain("hub", null, new AppDomainSetup { ApplicationBase = BinDir, ConfigurationFile = hostExe + ".config" });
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
            hubDomain = domain;
            return hub;
        }

        [Fact]
        public void ChangeNotifiedByOneProgramReachesTheOtherThroughTheHubWhichEndsWhenBothLeave()
        {
            Thread hub = StartHub(out AppDomain hubDomain);
            try
            {
                using (var viewer = new Program("viewer", string.Empty))
                using (var editor = new Program("editor", string.Empty))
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
                AppDomain.Unload(hubDomain);
            }
        }

        [Fact]
        public void ViewNoticeReachesOnlyTheProgramsOfItsProcessTheNotifierIncluded()
        {
            Thread hub = StartHub(out AppDomain hubDomain);
            try
            {
                using (var viewer = new Program("viewer", string.Empty))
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
                AppDomain.Unload(hubDomain);
            }
        }

        [Fact]
        public void ProgramWhoseStartedHubDoesNotAnswerGetsHostServiceNotRespondException()
        {
            // The port is taken, so the hub that the client starts cannot listen and exits.
            var taken = new TcpListener(IPAddress.Loopback, HubPort);
            taken.Start();
            try
            {
                using (var program = new Program("lonely", Path.Combine(BinDir, HostExe)))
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
